using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pages are the BasePage components of this object's direct children; one shows at a time.
/// </summary>
public class PageManager : Singleton<PageManager> {
    private List<BasePage> _pages = new List<BasePage>();
    private Stack<BasePage> _history = new Stack<BasePage>();
    private BasePage _current;

    void Awake() {
        foreach (Transform child in transform) {
            BasePage page = child.GetComponent<BasePage>();
            if (page != null)
                _pages.Add(page);
        }
    }

    /// <summary>
    /// Runs after every page's Awake; whatever is not the current page is hidden.
    /// </summary>
    void Start() {
        foreach (BasePage page in _pages) {
            if (page != _current)
                page.HidePage();
        }
    }

    public bool ShowPage(string name, bool keepHistory) {
        BasePage page = _pages.Find(p => p.gameObject.name == name);
        if (page == null || page == _current)
            return false;
        if (_current != null) {
            if (keepHistory)
                _history.Push(_current);
            _current.HidePage();
        }
        _current = page;
        _current.ShowPage();
        return true;
    }

    public bool ButtonBackClick() {
        if (_history.Count == 0)
            return false;
        _current.HidePage();
        _current = _history.Pop();
        _current.ShowPage();
        return true;
    }
}

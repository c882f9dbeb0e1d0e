// Stand-in for HorizontalScrollSnap of the Unity UI Extensions: paging a scroll view, without the dragging.
using System;
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public event Action<int> OnScroll;
        public event Action<float> OnScrollDelta;

        public int CurrentPage { get; private set; }

        // The pages are the children of the first child (Content); a page out of range goes to the nearest one.
        public void GoToScreen(int page)
        {
            int pageCount = transform.GetChild(0).childCount;
            if (pageCount == 0)
                return;
            page = Math.Clamp(page, 0, pageCount - 1);
            int old = CurrentPage;
            CurrentPage = page;
            if (OnScrollDelta != null)
                OnScrollDelta((page - old) / (float)pageCount);
            if (OnScroll != null)
                OnScroll(page);
        }
    }
}

/*
 * Highlights the page-indicator dot for the snap scroll's current page. Start gathers one Image
 * per child and subscribes to OnScroll, and ChangeDotIndex moves the dimmed highlight to the new
 * page and pulses it.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using System.Collections.Generic;
using UnityEngine.UI;

public class DotManager : MonoBehaviour {
	public HorizontalScrollSnap Scroll;
	public List<Image> Dots;
	int _curDot;
	// Use this for initialization
	void Start () {
		// Children are appended after any entries already in Dots, so preset entries shift the
		// indices.
		foreach (Transform item in transform) {
			Dots.Add (item.GetComponent<Image> ());
		}
		// _curDot starts at 0, so the first dot is dimmed as current.
		Dots [0].color = new Color (1, 1, 1, 0.3f);

		Scroll.OnScroll += ChangeDotIndex;
	}

	void ChangeDotIndex(int newIndex)
	{
		if (newIndex == _curDot)
			return;

		Dots [_curDot].color = Color.white;
		_curDot = newIndex;
		Dots [_curDot].color = new Color (1, 1, 1, 0.3f);

		Dots [_curDot].transform.localScale = Vector3.one;
		// The scale is reset first and any running tween is cancelled, so quick scrolls don't
		// stack pulses.
		LeanTween.cancel (Dots [_curDot].gameObject);
		LeanTween.scale (Dots [_curDot].gameObject, Vector3.one * 2, 0.1f).setLoopPingPong (1);
	}
}

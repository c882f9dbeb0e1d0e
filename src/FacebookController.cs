/*
 * Signs in with the public profile permission only, or shares one fixed link, and logs whether
 * each call succeeded. Awake stores this component in the static Ins, so the last one to awake is
 * the one that callers reach.
 */
using System;
using UnityEngine;
using Facebook.Unity;

public class FacebookController : MonoBehaviour {
    public static FacebookController Ins;

    void Awake() {
        Ins = this;
    }

    public void LoginFacebook() {
        FB.LogInWithReadPermissions(new[] { "public_profile" }, result => {
            // A null or empty Error counts as success.
            Debug.Log(string.IsNullOrEmpty(result.Error) ? "Facebook login done" : "Facebook login failed: " + result.Error);
        });
    }

    public void ShareLink() {
        FB.ShareLink(new Uri("https://apps.example/developer/sample-studio"), callback: result => {
            Debug.Log(string.IsNullOrEmpty(result.Error) ? "Facebook share done" : "Facebook share failed: " + result.Error);
        });
    }
}

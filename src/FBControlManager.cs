/*
 * Thin wrapper over the Facebook Unity SDK: each public method first calls InitFB, then starts a
 * login, a Graph API call or a link share, and hands the SDK's result to the caller's callback
 * when one is given.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace BeldeVia
{
    public class FBControlManager
    {
        public enum EFBShareType
        {
            Share_Link,
        }

        public class ShareData
        {
            public string ContentUrl;
            public string ContentTitle;
            public string ContentDescription;
            public Action<IResult> FbCallBack;
            public EFBShareType ShareType;
        }

        public void InitFB()
        {
            if (!FB.IsInitialized)
            {
                FB.Init();
            }
        }

        public void LoginIn(Action<ILoginResult> callback)
        {
            InitFB();
            // Requests only the public_profile and email read permissions.
            FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, r =>
            {
                if (callback != null) callback(r);
            });
        }

        public void Api(string query, HttpMethod method, Action<IResult> callback, Dictionary<string, string> formData)
        {
            InitFB();
            FB.API(query, method, r =>
            {
                if (callback != null) callback(r);
            }, formData);
        }

        public void ShareToFacebook(ShareData data)
        {
            InitFB();
            // new Uri throws before any share starts if ContentUrl is null or not an absolute URI.
            FB.ShareLink(new Uri(data.ContentUrl), data.ContentTitle, data.ContentDescription, null, r =>
            {
                if (data.FbCallBack != null) data.FbCallBack(r);
            });
        }
    }
}

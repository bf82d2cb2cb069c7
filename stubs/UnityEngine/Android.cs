// Stand-in for the game's Android side, reached through Unity's Java bridge: the activity with its
// ad SDK. Ads print a line and are counted; GetAdNum answers by UnitySendMessage, as the activity does.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static int adsShown;

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "ShowBanner":
                    adsShown++;
                    Debug.Log("ad: banner");
                    break;
                case "ShowInertAd":
                    adsShown++;
                    Debug.Log("ad: interstitial");
                    break;
                case "GetAdNum":
                    GameObject.Find("GoManager").SendMessage("SetAdNum", adsShown.ToString());
                    break;
            }
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            return new T();
        }
    }
}

// Stand-in for the Athena SDK (AthenaSDKV4): sign-in and payment through the platform. No platform is present:
// Invoke only logs the request, so no one is signed in through it and no payment ever completes (unpaid).
using System.Collections.Generic;
using UnityEngine;

namespace AthenaSDKV4
{
    public class AthenaSDK
    {
        static readonly AthenaSDK instance = new AthenaSDK();

        public static AthenaSDK getInstance() { return instance; }

        public void Invoke(string module, string function, Dictionary<string, object> args = null)
        {
            Debug.Log("AthenaSDK " + module + "." + function + ": no platform, not done");
        }
    }
}

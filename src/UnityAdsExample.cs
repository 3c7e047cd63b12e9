/*
 * Shows a rewarded video ad on request and logs how it ended. ShowAd starts a coroutine that
 * checks once a second until ads are initialized and the rewardedVideo placement is ready. It then
 * shows the ad once, with HandleShowResult as the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsExample : MonoBehaviour
{
    void Awake()
    {
    }
    public void ShowAd()
    {
        StartCoroutine(TrySHowAd());
    }

    IEnumerator TrySHowAd()
    {
        bool Played = false;

        // Polling goes on until the ad is shown. After showing, the loop still waits one more
        // second before it ends.
        while (Played == false)
        {
            if (Advertisement.isInitialized)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    Played = true;

                    var options = new ShowOptions { resultCallback = HandleShowResult };
                    Advertisement.Show("rewardedVideo", options);
                }
                else
                    Debug.Log(false);
            }

            yield return new WaitForSeconds(1f);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
        }
    }

    void Start()
    {
    }
}

// Stand-in for the Adfurikun ad SDK's movie reward component (no ads are shown): a movie is always
// ready; playing it reports start, finish and close, one a frame, by calling
// SendMessage("MovieRewardCallback", ArrayList { (int)status, appID, adnetworkKey }) on the
// GameObject handed in with setMovieRewardSrcObject, as the SDK does.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    /// <summary>
    /// The movie reward statuses. The game names them under several spellings; each spelling of one
    /// status has that status's value.
    /// </summary>
    public enum ADF_MovieStatus
    {
        NOTPREPARED = 0,
        NotPrepared = NOTPREPARED,
        PREPARED = 1,
        MOVIE_STATUS_AD_STANBY = PREPARED,
        STARTPLAYING = 2,
        FINISHEDPLAYING = 3,
        FinishedPlaying = FINISHEDPLAYING,
        FAILEDPLAYING = 4,
        FailedPlaying = FAILEDPLAYING,
        CLOSED = 5,
    }

    /// <summary>The app ID the callbacks carry.</summary>
    public const string AppID = "adfurikun-stub";
    /// <summary>The ad network key the callbacks carry.</summary>
    public const string AdnetworkKey = "stub";

    GameObject srcObject;

    /// <summary>The GameObject the movie callbacks are sent to.</summary>
    public void setMovieRewardSrcObject(GameObject obj) { srcObject = obj; }

    /// <summary>Always ready.</summary>
    public bool isPreparedMovieReward() { return true; }

    /// <summary>
    /// Plays the movie: STARTPLAYING on the next frame, FINISHEDPLAYING on the one after, CLOSED on the
    /// one after that. When its object is inactive (no coroutine can run), the three are sent at once.
    /// </summary>
    public void playMovieReward()
    {
        var statuses = new[] { ADF_MovieStatus.STARTPLAYING, ADF_MovieStatus.FINISHEDPLAYING, ADF_MovieStatus.CLOSED };
        if (gameObject.activeInHierarchy) StartCoroutine(Report(statuses));
        else foreach (var s in statuses) Send(s);
    }

    IEnumerator Report(ADF_MovieStatus[] statuses)
    {
        foreach (var s in statuses)
        {
            yield return null;
            Send(s);
        }
    }

    void Send(ADF_MovieStatus status)
    {
        if (srcObject == null) return;
        srcObject.SendMessage("MovieRewardCallback", new ArrayList { (int)status, AppID, AdnetworkKey });
    }
}

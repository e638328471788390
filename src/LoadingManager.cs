using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen Core shows during a self-opening scene change (SceneName.SceneLoading): the
/// scene's load progress until load steps are set, then the steps done out of maxStep.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    [SerializeField]
    private Slider progressBar;
    [SerializeField]
    private Text progressText;

    private float sceneLoadProgress;
    private int loadStep;

    public int maxStep { get; private set; }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void ResetSceneLoadStep()
    {
        sceneLoadProgress = 0f;
        loadStep = 0;
        maxStep = 0;
        UpdateView();
    }

    /// <summary>
    /// Unity's scene load stops at 0.9 until activation, so 0.9 shows as full.
    /// </summary>
    public void SetSceneLoadProgress(float progress)
    {
        sceneLoadProgress = Mathf.Clamp01(progress / 0.9f);
        UpdateView();
    }

    public void SetLoadStepMax(int max)
    {
        maxStep = max;
        UpdateView();
    }

    public void SetLoadStep(int step)
    {
        loadStep = Mathf.Clamp(step, 0, maxStep);
        UpdateView();
    }

    public void AddLoadStep()
    {
        SetLoadStep(loadStep + 1);
    }

    private void UpdateView()
    {
        float rate = maxStep > 0 ? (float)loadStep / maxStep : sceneLoadProgress;
        progressBar.value = rate;
        progressText.text = string.Format("{0}%", Mathf.FloorToInt(rate * 100f));
    }
}

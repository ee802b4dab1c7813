/*
 * Animates post-processing effects for power-ups by easing values on the profile of the
 * PostProcessingBehaviour on the same object. Other code sets CURRENTSTATE to Rewind, Hint or
 * Reset, and Update then runs the matching ramp over totalTime, 0.2 seconds, before setting the
 * state back to Idle. Rewind raises motion-blur frame blending and chromatic aberration from 0 to
 * 1, Hint raises frame blending to 1 and bloom intensity to 0.17, and Reset lowers them again. On
 * devices that MainManager flags as old the effects are disabled in Awake, and Rewind or Hint
 * requests return straight to Idle.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class PostProcessingController : MonoBehaviour {

    private static PostProcessingController postProcessingController;

    public enum PowerUpState
    {
        Idle,
        Rewind,
        Hint,
        Wrath,
        Reset,
    }

    PostProcessingProfile m_profile;
    /// <summary>
    /// Local copies of the profile's settings; each ramp edits a copy and then assigns it back to
    /// the profile, which is what changes the rendered effect.
    /// </summary>
    MotionBlurModel.Settings m_motionBlur;
    ChromaticAberrationModel.Settings m_chromaticAberration;
    BloomModel.Settings m_bloom;

    bool oldDevice = false;

    PowerUpState currentState;
    /// <summary>
    /// Shared by all ramps and zeroed only when one finishes, so switching state mid-ramp continues
    /// from the time already elapsed.
    /// </summary>
    float elapsedTime = 0.0f;
    float totalTime = 0.20f;

    #region Properties

    public PowerUpState CURRENTSTATE
    {
        get { return currentState; }
        set { currentState = value; }
    }

    #endregion

    #region Monobehavior

    void Awake()
    {
        m_profile = GetComponent<PostProcessingBehaviour>().profile;

        m_motionBlur = m_profile.motionBlur.settings;
        m_chromaticAberration = m_profile.chromaticAberration.settings;
        m_bloom = m_profile.bloom.settings;

        // MainManager.instance must already exist when Awake runs.
        oldDevice = MainManager.instance.oldDevice;
        if (oldDevice)
        {
            DisableEffects();
        }
           
    }

    void DisableEffects()
    {
        m_profile.motionBlur.enabled = false;
        m_profile.chromaticAberration.enabled = false;
        m_profile.bloom.enabled = false;
    }

    void Update()
    {
        switch(currentState)
        {
            case PowerUpState.Idle:
                break;

            case PowerUpState.Rewind:
                if (!oldDevice)
                    RewindEffect();
                else
                    currentState = PowerUpState.Idle;
                break;

            case PowerUpState.Hint:
                if (!oldDevice)
                    HintEffect();
                else
                    currentState = PowerUpState.Idle;
                break;

            // Wrath has no effect and no exit here; the state stays Wrath until other code changes
            // it.
            case PowerUpState.Wrath:
                break;
            case PowerUpState.Reset:
                Reset();
                break;
        }
    }

    #endregion

    #region Function

    void RewindEffect()
    {
        if (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
        }

        // Mathf.Lerp clamps its factor to 0..1, so an overshoot of elapsedTime past totalTime
        // stops at the end value; halfway, at 0.1 s, both values are 0.5.
        m_motionBlur.frameBlending = Mathf.Lerp(0, 1, elapsedTime / totalTime);
        m_chromaticAberration.intensity = Mathf.Lerp(0, 1, elapsedTime / totalTime);
        m_profile.motionBlur.settings = m_motionBlur;
        m_profile.chromaticAberration.settings = m_chromaticAberration;

        if (elapsedTime >= totalTime)
        {
            elapsedTime = 0;
            currentState = PowerUpState.Idle;
        }
    }

    void HintEffect()
    {
        if (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
        }

        m_motionBlur.frameBlending = Mathf.Lerp(0, 1, elapsedTime / totalTime);
        // Hint tops bloom out at 0.17, e.g. 0.085 at 0.1 s.
        m_bloom.bloom.intensity = Mathf.Lerp(0, 0.17f, elapsedTime / totalTime);

        m_profile.motionBlur.settings = m_motionBlur;
        m_profile.bloom.settings = m_bloom;

        if (elapsedTime >= totalTime)
        {
            elapsedTime = 0;
            currentState = PowerUpState.Idle;
        }
    }

    void Reset()
    {
        if (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
        }

        // Each effect is eased down only while above 0, and the Lerp starts from the full value (1
        // or 0.17), not from the current one.
        if (m_motionBlur.frameBlending > 0)
        {
            m_motionBlur.frameBlending = Mathf.Lerp(1, 0, elapsedTime / totalTime);
            m_profile.motionBlur.settings = m_motionBlur;
        }

        if (m_chromaticAberration.intensity > 0)
        {
            m_chromaticAberration.intensity = Mathf.Lerp(1, 0, elapsedTime / totalTime);
            m_profile.chromaticAberration.settings = m_chromaticAberration;
        }

        if (m_bloom.bloom.intensity > 0)
        {
            m_bloom.bloom.intensity = Mathf.Lerp(0.17f, 0, elapsedTime / totalTime);
            m_profile.bloom.settings = m_bloom;
        }

        if (elapsedTime >= totalTime)
        {
            elapsedTime = 0;
            currentState = PowerUpState.Idle;
            
        }
    }

    #endregion

    #region Singleton

    /// <summary>
    /// Found with FindObjectOfType on first use and then cached; it stays null while no such
    /// component is in the scene.
    /// </summary>
    public static PostProcessingController Instance
    {
        get
        {
            if (postProcessingController == null)
            {
                postProcessingController = FindObjectOfType<PostProcessingController>();
            }
            return postProcessingController;
        }
    }

    #endregion
}

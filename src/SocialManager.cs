/*
 * Signs the local player in to the platform's game services through the NPBinding plugin and
 * passes achievement calls on to it. The static accessor finds one instance lazily, and that
 * instance is kept across scene loads. Awake reads the sign-in state once and starts a sign-in if
 * the player is not signed in. The cached _isAuthenticated flag decides whether the achievements
 * screen can be shown, while ReportAchievement does not check it.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class SocialManager : MonoBehaviour 
{
    #region Static Methods


    private static SocialManager socialManager;

    public static SocialManager instance
    {
        get
        {
            // The instance is found with FindObjectOfType and cached on first use; if no
            // SocialManager exists in the scene, this returns null.
            if (socialManager == null)
            {
                socialManager = FindObjectOfType<SocialManager>();
            }

            return socialManager;
        }
    }

    #endregion
    /// <summary>
    /// Cached sign-in state, set in Awake and refreshed only after a successful sign-in callback;
    /// ShowAchievement reads this flag rather than asking the plugin.
    /// </summary>
    bool _isAuthenticated;

    //--------------------------------------
    // Initialize
    //--------------------------------------

    private void Awake()
    {
        // A copy in a scene loaded again gives way to the one already kept.
        if (instance != this)
        {
            Destroy(this);
            return;
        }
        _isAuthenticated    = NPBinding.GameServices.LocalUser.IsAuthenticated;
        if(!_isAuthenticated)
        {
            Login();
        }
    }

    void Start()
    {
        // Keeps the whole GameObject, not just this component, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    //--------------------------------------
    //  Game Services
    //--------------------------------------

    private void Login()
    {
        #region EXAMPLE_3
        // Sign-in and the achievement description load below are both started here without waiting
        // on each other; the sign-in result arrives later in OnLoginCompletion.
        NPBinding.GameServices.LocalUser.Authenticate(OnLoginCompletion);

        #endregion
        #region EXAMPLE_6
        NPBinding.GameServices.LoadAchievementDescriptions((_descriptions, _errorLoad) => 
        {
            // Handle loaded descriptions
            if (_descriptions == null)
                return;

            // The descriptions are only written to the log, one line per index; a null array
            // returns before anything is logged.
            int _descriptionCount   = _descriptions.Length;
            for (int _iter = 0; _iter < _descriptionCount; _iter++)
            {
                // Print information only for demo
                Debug.Log(
                    string.Format("[Index {0}]: {1}",
                        _iter,
                        _descriptions [_iter]
                    )
                );
            }
        });
        #endregion
    }

    /// <summary>
    /// Callback for login completion.
    /// </summary>
    /// <param name="_success">Set to <c>true</c> if login was success.</param>
    /// <param name="_error">Error message if any.</param>
    private void OnLoginCompletion(bool _success, string _error)
    {
        // Settings values
        if(_success==true)
        {
            Debug.Log("Sign-In Successfully");
            // The flag is read again from the plugin rather than set to true directly.
            _isAuthenticated    = NPBinding.GameServices.LocalUser.IsAuthenticated;
        }else
        {
            Debug.Log("Sign-In Failed with error " + _error);
        }
    }

    // Show Achievements
    public void ShowAchievement(){
        if (_isAuthenticated) {
            NPBinding.GameServices.ShowAchievementsUI (OnCloseGameServicesView);
        } else {
            // When the player is not signed in, the screen is not shown; a sign-in starts instead,
            // so the player has to tap again after it succeeds.
            Login ();
        }
    }
    private void OnCloseGameServicesView(string _error)
    {
    }

    // Unlock Achievements
    public void ReportAchievement(string ID)
    {
        // An achievement the plugin cannot create, or one already at 100 percent, is skipped;
        // otherwise progress is set to 100 and reported, and the result callback does nothing with
        // the status.
        Achievement _achievement    = NPBinding.GameServices.CreateAchievementWithID(ID);
        if (_achievement != null && _achievement.PercentageCompleted<100)
        {
            // Set achievement progress
            _achievement.PercentageCompleted    = 100;

            // Report achievement progress
            NPBinding.GameServices.ReportProgressWithID(ID, _achievement.PercentageCompleted, (_status, _error) =>
                {
                });
        }
    }
}

/*
 * Holds static references to the game's manager components, all read from the one GameObject this
 * script sits on, so any class can reach them through the m-prefixed getters. Awake fills the
 * references. Start loads game data, enters ReadyState and starts the games-service sign-in.
 * Update then drives input and the current state once per frame.
 */
using UnityEngine;
using UnityEngine.Purchasing;

//管理者模式中心(解耦 仅存在依赖关系),类似商业服务平台，可传入传出其它类型方法
//该类用于统一下发和管理其它的类，都由该类发出
public class Managers : MonoBehaviour
{
    //定义各个Private变量，对位各个模块的引用
    private static UIManager _uiManager;
    private static GameManager _gameManager;
    private static StateManager _stateManager;
    private static DataManager _dataManager;
    private static SkillManager _skillManager;
    private static ResourceManager _resourceManager;
    private static InputManager _inputManager;
    private static AudioManager _audioManager;
    private static Purchaser _purchaser;
    private static AdverManager _adverManager;
    private static DataAnalysisManager _dataAnalysisManager;

    //各个变量建立相应的接口
    public static UIManager mUIManager
    {
        get
        {
            return _uiManager;
        }
    }
    public static GameManager mGameManager
    {
        get { return _gameManager; }
    }
    public static StateManager mStateManager
    {
        get { return _stateManager; }
    }
    public static DataManager mDataManager
    {
        get { return _dataManager; }
    }
    public static SkillManager mSkillManager
    {
        get { return _skillManager; }
    }
    public static ResourceManager mResourceManager
    {
        get { return _resourceManager; }
    }
    public static InputManager mInputManager
    {
        get { return _inputManager; }
    }
    public static AudioManager mAudioManager
    {
        get { return _audioManager; }
    }
    public static Purchaser mPurchaser
    {
        get { return _purchaser; }
    }
    public static AdverManager mAdverManager
    {
        get { return _adverManager; }
    }
    public static DataAnalysisManager mDataAnalysisManager
    {
        get { return _dataAnalysisManager; }
    }

    //各个模块引用获取的Awake方法
    void Awake()
    {
        // Each GetComponent looks only on this GameObject, so a manager not attached there stays
        // null; the getters return null until this Awake has run.
        _uiManager = GetComponent<UIManager>();
        _gameManager = GetComponent<GameManager>();
        _stateManager = GetComponent<StateManager>();
        _dataManager = GetComponent<DataManager>();
        _skillManager = GetComponent<SkillManager>();
        _resourceManager = GetComponent<ResourceManager>();
        _inputManager = GetComponent<InputManager>();
        _audioManager = GetComponent<AudioManager>();
        _purchaser = GetComponent<Purchaser>();
        _adverManager = GetComponent<AdverManager>();
        _dataAnalysisManager = GetComponent<DataAnalysisManager>();
    }
    void Start()
    {
        // Caps the frame rate at 60; game data is then loaded before the first state is set.
        Application.targetFrameRate = 60;
        //数据管理类中的初始化方法
        _dataManager.InitGameData();
        //状态管理类中的设置为初始状态方法
        mStateManager.SetState(typeof(ReadyState));

        GGPlayGamesWrapper.InitGameServices();
        // 登入连接
        GGPlayGamesWrapper.SignIn();
    }
    void Update()
    {
        // Input is handled before the current state's OnUpdate in the same frame; the null check
        // skips the state call while no state is set.
        _inputManager.OnUpdate();
        //具体状态更新
        if (mStateManager.currentState != null)
        {
            //传入的是该状态自身
            mStateManager.currentState.OnUpdate();
        }

    }

}

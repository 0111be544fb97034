/*
 * Acts as the scene's central hub: Start builds the helper services in dependency order, hands
 * most of them a reference back to this component, then shows the menu and hides the level
 * objects. Button handlers mostly play a touch sound and delegate to UIButtons, often as
 * coroutines. The screens field records which screen is active, and InputHandler reads it to
 * decide how to treat taps. Level contents live in the board grid and in scene objects tagged
 * touchable, Finish or Blocks, which the cleaning methods destroy. FinishLevel disables input,
 * logs the finish, runs a finish animator and may show an ad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run; GetInstance finds
	/// the object by name instead.
	/// </summary>
	public static GameManager instance;

	public GameObject winning;
	public GameObject HintAlert;
	public GameObject[] objectsFromLevel;
	public GameObject objectFromMenu;
	public GameObject objectFromLevelSelection;
	public GameObject rangeElementBlock_prefab;
	public GameObject finish_prefab;
	public GameObject extensionBlock_prefab;
	public GameObject panelBuy;
	public GameObject backgroundPanelBuy;
	/// <summary>
	/// Grid of placed objects indexed [row, column]; CleanBoard destroys entries and nulls them,
	/// and SaveLevelChanges passes the whole grid to the level saver.
	/// </summary>
	public GameObject[,] board;
	public GameObject chessBoard;
	public GameObject backArrow;
	public GameObject nextArrow;
	public GameObject levelGameObjectsHolder;
	public GameObject backgroundGameObjectsHolder;
	public GameObject info_btn;
	public GameObject board_Btn;
	public GameObject store_Btn;
	public PackSelection packs;
	public Image progressBarFill;
	public Text numberOfLevelMenu;
	public Text numberOfHintsOnStore;
	public Text levelText;
	public Text pricePack1, pricePack2, pricePack3, nHintsPack1, nHintsPack2, nHintsPack3, nHintsAd;
	public UndoLoader undo;
	public Animator restart;

	[HideInInspector] public int widthBoard, heightBoard;
	public int nPacks;

	[HideInInspector] public LevelPackLoader levelPackLoader;
	[HideInInspector] public PlayerData playerData;
	[HideInInspector] public CameraCalculation cameraCalculation;
	[HideInInspector] public BackgroundElementManager backgroundElementManager;
	[HideInInspector] public UpdateManager updateManager;
	/// <summary>
	/// Temporary preview objects; RemovePreviews destroys them and empties the list, and
	/// InputHandler calls it before each new selection.
	/// </summary>
	[HideInInspector] public List<GameObject> previewGameObjects;
	public float delay;
	[HideInInspector] public InputHandler inputHandler;
	[HideInInspector] public LoadLevelFromJson loadLevelFromJson;
	[HideInInspector] public UIButtons uiButtons;
	[HideInInspector] public MenuToLevelTransition menuToLevelTransition;
	public FadeBetweenModes fadeBetweenModes;
	/// <summary>
	/// Holds the most recent animator built by CreateLevelFinishAnimator; each call replaces it.
	/// </summary>
	ILevelFinishAnimator _levelFinishAnimator;
	public GameObject currentLevelText;
	public GameObject [] bottomObjects;
	[HideInInspector] public ColorManager colorManager;
	[HideInInspector] public PlayServices playServices;
	[HideInInspector] public SoundManager soundManager;
	[HideInInspector] public Analytics analytics;
	[HideInInspector] public RemoteConfig _remoteConfig;
	[HideInInspector] public TimeTracker _timeTracker;
	[HideInInspector] public Purchaser purchaser;

	public Sprite soundOn, soundOff;
	public Image toggleSound;

	DateTimeManager dateTimeManager;
	[HideInInspector] public TutorialManager tutorialManager;
	[HideInInspector] public KonamiManager konamiManager;
	[HideInInspector] public SolutionRecorder solutionRecorder;
	[HideInInspector] public SolutionLoader solutionLoader;
	[HideInInspector] public StorePacks storePacks;
	public Text hintText;
	AdManager _adManager;
	[HideInInspector] public AlertMessage alertMessage;

	[HideInInspector] public SwitchLevelPosition switchLevelPosition;
	[HideInInspector] public LevelEditor levelEditor;
	[HideInInspector] public VerifyInternetConnection verifyInternetConnection;
	[HideInInspector] public MonoBehaviour mono;

	public Screens screens;
	[HideInInspector] public Transform selectedTransform;
	/// <summary>
	/// True while a piece is selected and the next tap should choose the direction it extends in.
	/// </summary>
	[HideInInspector] public bool isSelectingDirection;
	bool _playerPlayedAPiece;
	[HideInInspector] public bool finishLevel = false;
	/// <summary>
	/// Screen to return to from the store: OpenPanelBuy saves it and ClosePanelBuy restores it.
	/// </summary>
	Screens screenBeforeStore;
	[HideInInspector] public SaveLevelChanges saveLevelChanges = new SaveLevelChanges ();
	public bool SaveSolutionSteps;
	public Image saveSolutionsBtn;
	public Image level1SwitchBtn, level2SwitchBtn, ReplaceLevel,LevelEditorBtn;
	public GameObject saveLevelBtn;

	public enum Screens
	{
		menu, level, store, packSelection, levelSelection
	}
		
	/// <summary>
	/// Created in Awake, so it exists before any component's Start runs.
	/// </summary>
	void Awake ()
	{
		dateTimeManager = new DateTimeManager ();
	}

	void Start ()
	{
		// Components added below, such as InputHandler, run their own Start later and reach this
		// manager through GetInstance.
		instance = this;
		screens = Screens.menu;
		verifyInternetConnection = VerifyInternetConnection.Create();
		alertMessage = new AlertMessage (HintAlert);
		// Added as components on this same object, so they get their own Unity lifecycle
		// callbacks.
		inputHandler = gameObject.AddComponent<InputHandler> ();
		updateManager = gameObject.AddComponent<UpdateManager> ();
		inputHandler.SetInputEnabled (true);

		previewGameObjects = new List<GameObject> ();

		// Initialised first because RemoteConfig and Purchaser take it in their constructors.
		analytics = new Analytics();
		analytics.Init();

		// Order matters here: each constructor takes objects built on earlier lines. PlayerData
		// needs levelPackLoader and _remoteConfig, and ColorManager needs playerData and
		// levelPackLoader.
		_remoteConfig = new RemoteConfig(analytics);
		_timeTracker = new TimeTracker (this);
		storePacks = new StorePacks(_remoteConfig);
		levelPackLoader = new LevelPackLoader(this, _remoteConfig);
		playerData = new PlayerData(levelPackLoader, _remoteConfig);
		cameraCalculation = new CameraCalculation();
		backgroundElementManager = new BackgroundElementManager(this);
		undo = new UndoLoader (this);
		loadLevelFromJson = new LoadLevelFromJson (this);
		menuToLevelTransition = new MenuToLevelTransition (this);
		colorManager = new ColorManager(playerData, this, levelPackLoader);
		purchaser = new Purchaser(this, analytics);
		soundManager = SoundManager.Create();
		playServices = new PlayServices(this);
		tutorialManager = TutorialManager.Create(this, playerData);
		konamiManager = KonamiManager.Create (playerData, this);
		solutionRecorder = new SolutionRecorder ();
		solutionLoader = new SolutionLoader (this);
		uiButtons = new UIButtons (this, this);
		switchLevelPosition = new SwitchLevelPosition (this);
		levelEditor = LevelEditor.Create (this); 

		_adManager = AdManager.Get();
		_adManager.SetGameManager(this);

		// Level-only objects start hidden and the menu root is shown, matching screens = menu.
		foreach (GameObject go in objectsFromLevel)
			go.SetActive (false);

		objectFromLevelSelection.SetActive (false);
		objectFromMenu.SetActive (true);

		// Keeps the device screen awake and caps rendering at 60 frames per second.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;

		// Colours, the progress bar and the hint labels are refreshed only once playerData,
		// colorManager, _remoteConfig and purchaser all exist.
		colorManager.SetColorForAllObjects (colorManager.PrimaryColor(), colorManager.SecundaryColor());
		UpdateFillAndText ();
		UpdateHintText();

		analytics.SetAppVersionProperty(Application.version);
	}

	/// <summary>
	/// Requires a scene object named exactly "GameManager". Unlike instance, this lookup works
	/// before Start has run.
	/// </summary>
	public static GameManager GetInstance ()
	{
		GameObject go = GameObject.Find ("GameManager");
		return go.GetComponent<GameManager> ();
	}

	/// <summary>
	/// Chooses the last-level animator when playerData reports the final level and the regular one
	/// otherwise, then registers the choice with updateManager before returning it.
	/// </summary>
	public ILevelFinishAnimator CreateLevelFinishAnimator ()
	{
		if (playerData.IsLastLevel ()) {
			_levelFinishAnimator = LastLevelFinishAnimator.Create (this, backgroundElementManager);
		} else {
			_levelFinishAnimator = LevelFinishAnimator.Create (this, backgroundElementManager);
		}
		updateManager.registerLevelFinishAnimator (_levelFinishAnimator);
		return _levelFinishAnimator;
	}

	/// <summary>
	/// Gathers every object tagged touchable, Finish or Blocks into one list, destroys them all,
	/// and resets the restart animator to its idle state at time 0.
	/// </summary>
	public void CleanLevel ()
	{
		List<GameObject> list = new List<GameObject> ();

		foreach (GameObject go in GameObject.FindGameObjectsWithTag("touchable")) {
			list.Add (go);
		}

		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Finish")) {
			list.Add (go);
		}

		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Blocks")) {
			list.Add (go);
		}

		CleanList (list);
		restart.Play ("idle",0,0);
	}

	/// <summary>
	/// Destroys only non-null cells in the rows × columns region and nulls them, so later checks
	/// see empty cells; the sizes passed must lie within the board's bounds.
	/// </summary>
	public void CleanBoard (int rows, int columns)
	{
		for (int i = 0; i < rows; i++) {
			for (int j = 0; j < columns; j++) {
				if (board [i, j] != null) {
					Destroy (board [i, j].gameObject);
					board [i, j] = null;
				}
			}
		}
	}

	public Transform GetSelectedTransform ()
	{
		return selectedTransform;
	}

	public void SetSelected (Transform selected)
	{
		this.selectedTransform = selected;
	}

	public bool IsSelectingDirection ()
	{
		return isSelectingDirection;
	}

	public void SetSelectingDirection (bool isSelectingDirection)
	{
		this.isSelectingDirection = isSelectingDirection;
	}

	public void RemovePreviews ()
	{
		CleanList(previewGameObjects);
	}

	public void ButtonBackLevel ()
	{
		uiButtons.BackLevel ();
		soundManager.PlayUITouch();
	}

	public void ButtonNextLevel ()
	{
		uiButtons.NextLevel ();
		soundManager.PlayUITouch();
	}

	public void ButtonRestartLevel ()
	{
		StartCoroutine (uiButtons.RestartLevel ());
		soundManager.PlayUITouch();
	}

	public void ButtonDoUndo ()
	{
		uiButtons.ClickUndo ();
		soundManager.PlayUITouch();
	}

	/// <summary>
	/// Besides returning to the menu, this clears the stored switch positions.
	/// </summary>
	public void ButtonHome ()
	{
		StartCoroutine (uiButtons.GoToMenu ());
		soundManager.PlayUITouch();

		switchLevelPosition.ResetValues ();
		DeactivateSwitchBtns ();
	}

	/// <summary>
	/// Set to true by InputHandler after a piece is extended.
	/// </summary>
	public bool PlayerPlayedAPiece
	{
		get { return _playerPlayedAPiece; }
		set { _playerPlayedAPiece = value; }
	}

	public void LoadStepSolution ()
	{
		StartCoroutine (uiButtons.ShowHint());
	}

	/// <summary>
	/// Destroys each object, then clears the list in place so it holds no destroyed references; for
	/// example, previewGameObjects drops to 0 entries.
	/// </summary>
	public void CleanList (List<GameObject> list)
	{
		foreach (GameObject go in list) {
			Destroy (go);
		}

		list.Clear ();
	}

	/// <summary>
	/// The back arrow shows from level index 1 upward, and the next arrow hides once CurrentLevel
	/// reaches UnlockedLevel. Example: CurrentLevel 3 and UnlockedLevel 3 show back and hide next.
	/// </summary>
	public void VerifyArrows ()
	{
		if (playerData.CurrentLevel > 0) {
			backArrow.SetActive (true);
		} else {
			backArrow.SetActive (false);
		}

		if (playerData.CurrentLevel >= playerData.UnlockedLevel) {
			nextArrow.SetActive (false);
		} else {
			nextArrow.SetActive (true);
		}

		UpdateLevelText();
	}

	/// <summary>
	/// Plays "Restart" when no touchable pieces are left in the scene, and idle otherwise.
	/// </summary>
	public void NoPiecesPlayRestartAnimation ()
	{
		if (GameObject.FindGameObjectsWithTag ("touchable").Length <= 0) {
			restart.Play("Restart",0,0);
		}
		else {
			restart.Play("idle",0,0);
		}
	}

	/// <summary>
	/// Input is disabled first so that no further moves register while the finish animation runs.
	/// </summary>
	public void FinishLevel ()
	{
		finishLevel = true;
		inputHandler.SetInputEnabled (false);

		analytics.LogLevelFinish(playerData.CurrentLevel);
		CreateLevelFinishAnimator ().Animate ();
		_adManager.ShowPeriodicAdIfNeeded ();
	}

	public void SaveState ()
	{
		playServices.SaveState (playerData);
		analytics.SetCoreUserProperties(playerData);
	}

	/// <summary>
	/// Rejects a save whose UnlockedLevel is lower than the local one, so a restore never loses
	/// progress; an equal value passes. The UI refreshes only when UpdateFromSavedGame reports a
	/// change.
	/// </summary>
	public void RestoreSavedGame (SavedGame savedGame)
	{
		if (savedGame.UnlockedLevel < playerData.UnlockedLevel) {
			Debug.Log("Could not restore saved game because unlocked level was lower than current.");
			return;
		}
		if (playerData.UpdateFromSavedGame (savedGame)) {
			UpdateFillAndText();
			colorManager.UpdateColors();
		}
		Debug.Log ("Restored: " + SavedGame.ToJson (savedGame));
	}

	public void UpdateLevelText ()
	{
		// CurrentLevel is zero-based and is shown one-based, so level 0 displays "1".
		levelText.text = (playerData.CurrentLevel+1).ToString();
	}

	/// <summary>
	/// Resets every Finish-tagged goal to loadLevelFromJson.goalColor and disables its Animator,
	/// which stops its animation.
	/// </summary>
	public void CancelFinishBlockAnimation ()
	{
		GameObject[] goalsList = GameObject.FindGameObjectsWithTag("Finish");
		foreach (GameObject go in goalsList)
		{
			go.GetComponent<SpriteRenderer>().color = loadLevelFromJson.goalColor;
			go.GetComponent<Animator>().enabled = false;
		}
	}

	public void UpdateFillAndText ()
	{
		// The float cast avoids integer division. Example: UnlockedLevel 49 and MaxLevel 100 give
		// a fill of 0.5 and the label "50".
		progressBarFill.fillAmount = (float)(playerData.UnlockedLevel + 1) / playerData.MaxLevel;
		numberOfLevelMenu.text = "" + (playerData.UnlockedLevel + 1);
	}

	public void LevelSelection ()
	{
		screens = Screens.packSelection;
		soundManager.PlayUITouch ();
		StartCoroutine (uiButtons.GoToPackSelection());
	}

	public void PlayUnlockedLevelButton ()
	{
		StartCoroutine (uiButtons.PlayUnlockedLevel ());
		soundManager.PlayUITouch ();

		ActivateSwitchBtns ();
	}

	public void PackBack ()
	{
		StartCoroutine (uiButtons.PackBack ());
		soundManager.PlayUITouch ();
	}

	public void OpenPanelBuy ()
	{
		screenBeforeStore = screens;
		screens = Screens.store;
		uiButtons.OpenPanelBuy ();
		soundManager.PlayUITouch ();
	}

	public void ClosePanelBuy ()
	{
		screens = screenBeforeStore;
		StartCoroutine (uiButtons.ClosePanelBuy());
		soundManager.PlayUITouch ();

	}

	/// <summary>
	/// The number of hints granted comes from remote config and is passed to the ad manager.
	/// </summary>
	public void WatchAdHint ()
	{
		_adManager.ShowRewardedAd(_remoteConfig.GetNumberOfHintsAd());
	}

	/// <summary>
	/// The same product IDs are read in UpdateHintText to fill the price labels.
	/// </summary>
	public void BuyPack1 ()
	{
		purchaser.BuyProductID("pack1");
	}

	public void BuyPack2 ()
	{
		purchaser.BuyProductID("pack2");
	}

	public void BuyPack3 ()
	{
		purchaser.BuyProductID("pack3");
	}

	public void ManageSound ()
	{
		uiButtons.ManageSound ();
	}

	public void LoginPlayServices ()
	{
		playServices.Login();
	}

	/// <summary>
	/// Toggles step recording; the button turns green when recording is on and red when it is off.
	/// </summary>
	public void EnableOrDisableSaveSolution()
	{
		SaveSolutionSteps = !SaveSolutionSteps;
		if (SaveSolutionSteps) {
			saveSolutionsBtn.color = Color.green;
		} else {
			saveSolutionsBtn.color = Color.red;
		}
	}

	public void SaveSolution ()
	{
		solutionRecorder.SaveInJson ();
	}

	/// <summary>
	/// Each label group updates only when its data source and its first label are non-null, so
	/// calls made before the services exist are skipped. Only the first label of each group is
	/// checked.
	/// </summary>
	public void UpdateHintText ()
	{
		if (playerData != null && hintText!=null && numberOfHintsOnStore!=null) {
			hintText.text = "HINT(" + playerData.Hints + ")";
			// Prefixing string.Empty makes the + a string concatenation of the integer.
			numberOfHintsOnStore.text = string.Empty + playerData.Hints + " HINTS.";
		}
		if(_remoteConfig!=null && nHintsAd!=null)
		{
			nHintsAd.text = "" + _remoteConfig.GetNumberOfHintsAd() + " HINTS";
			nHintsPack1.text = string.Empty + _remoteConfig.GetHintAmountPack(0) + " HINTS";
			nHintsPack2.text = string.Empty + _remoteConfig.GetHintAmountPack(1) + " HINTS";
			nHintsPack3.text = string.Empty + _remoteConfig.GetHintAmountPack(2) + " HINTS";
		}
		if(purchaser!=null && pricePack1!=null)
		{
			pricePack1.text = purchaser.GetPriceAndCurrency("pack1");
			pricePack2.text = purchaser.GetPriceAndCurrency("pack2");
			pricePack3.text = purchaser.GetPriceAndCurrency("pack3");
		}
	}

	/// <summary>
	/// Colours are refreshed before the alert coroutine starts.
	/// </summary>
	public void ShowHintMessage (int hintAmount)
	{
		colorManager.UpdateColors ();
		StartCoroutine (alertMessage.ShowAlertHints(hintAmount));
	}
		
	/// <summary>
	/// Marks the button green and stores the current level as the first position to swap.
	/// </summary>
	public void SaveLevel1Position ()
	{
		level1SwitchBtn.color = Color.green;
		switchLevelPosition.GetLevel1Pos (playerData.CurrentLevel);
	}

	public void SaveLevel2Position ()
	{
		level2SwitchBtn.color = Color.green;
		switchLevelPosition.GetLevel2Pos (playerData.CurrentLevel);
	}

	public void ReplaceLevelPosition ()
	{
		ReplaceLevel.color = Color.green;
		switchLevelPosition.ReplaceLevel (playerData.CurrentLevel);
	}

	public void ActivateSwitchBtns ()
	{
	}

	public void DeactivateSwitchBtns ()
	{
	}

	public void ActivateLevelEditor ()
	{
		levelEditor.EditLevel ();
	}

	/// <summary>
	/// Saves the board under the current level's name, looked up by CurrentLevel, then restarts the
	/// level through ButtonRestartLevel.
	/// </summary>
	public void SaveLevelChanges ()
	{
		saveLevelChanges.SaveLevel (board, levelEditor, levelPackLoader.levelNames [playerData.CurrentLevel]);
		ButtonRestartLevel ();
	}
}

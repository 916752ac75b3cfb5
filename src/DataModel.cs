/*
 * Holds the shared state of one play session and acts as an event hub: gameplay code writes the
 * public fields, and the Set and game-flow methods forward to delegates that other components
 * assign. Init fills eight parallel color lists with three palettes, then clears the session
 * counters through Reset. StartGame resets everything and loads the level config, RevivalGame
 * clears only the per-attempt counters, and GameOver records the result, each logging an analytics
 * event through FlurryManager. Delegates are invoked only when assigned, so an event with no
 * listener is dropped.
 */
using System.Collections.Generic;
using UnityEngine;


public class DataModel : SingleInstance<DataModel>, Life {


    public int currentLevel = 1;

    /// <summary>
    /// Index i of every color list belongs to the same palette, so all eight lists must stay the
    /// same length, and a palette index such as FloorAnimator's must be 0, 1 or 2 after Init.
    /// </summary>
    public List<Color> safeColors = new List<Color>();

    public List<Color> dangerColors = new List<Color>();

    public List<Color> towerColors = new List<Color>();

    public List<Color> backStartColors = new List<Color>();

    public List<Color> backEndColors = new List<Color>();

    public List<Color> brfColors = new List<Color>();

    public List<Color> brColors1 = new List<Color>();

    public List<Color> brColors2 = new List<Color>();

    public string breakFloorName = string.Empty;

    /// <summary>
    /// Reset sets this back to 1; RevivalGame leaves it alone.
    /// </summary>
    public int revival = 1;

    /// <summary>
    /// GameOver reports element 0 as the level of a lost game, so this must hold at least one name
    /// when a game is lost.
    /// </summary>
    public List<string> floorNames = new List<string>();

    public LinkedList<float> ruler = new LinkedList<float>();

    public bool firstCollider = true;

    public float ballY;

    public int colorIndex;

    public int colliderCount;

    public int breakCount;

    public int currentBoxcollider;

    public bool gameover;

    public int accelerateFloor;

    public bool haveAccelerateBuff;

    public int floorScore;

    public int sumScore;

    public float progress;

    public int bestScore;

    public int falledFloor;

    public LevelConfig levelConfig;

    public int levelFloor;

    /// <summary>
    /// Set by GameOver from its status argument.
    /// </summary>
    public bool win;

    public int accelerateNotCollider;

    public int floorIndex;

    // 游戏start回调  
    public delegate void StartGameDelegate(string levelId);
    public StartGameDelegate startGameDelegate;

    // 游戏Revival回调  
    public delegate void RevivalGameDelegate(string levelId);
    public RevivalGameDelegate revivalGameDelegate;

    // 游戏Over回调  
    public delegate void GameOverDelegate(bool win);
    public GameOverDelegate gameOverDelegate;

    public delegate void RotateDelegate(float rotate);
    public RotateDelegate rotateDelegate;

    public delegate void CreateLevelDelegate(string levelId);
    public CreateLevelDelegate createLevelDelegate;

    public delegate void BallFallingDelegate(float objectY, Vector3 distance, bool breakFloor);
    public BallFallingDelegate ballFallingDelegate;

    public delegate void FloorFallinngDelegate();
    public FloorFallinngDelegate floorFallinngDelegate;

    public delegate void BreakdownDelegate();
    public BreakdownDelegate breakdownDelegate;

    public delegate void ScoreDelegate();
    public ScoreDelegate scoreDelegate;

    public delegate void AccBuffDisappearDelegate();
    public AccBuffDisappearDelegate accBuffDisappearDelegate;

    public delegate void AfterScoreAniDelegate();
    public AfterScoreAniDelegate afterScoreAniDelegate;

    public delegate void BoneColliderDelegate(Collider collider);
    public BoneColliderDelegate boneColliderDelegate;

    public void Init() {

        // Each group of eight lines adds one palette across all lists; the three groups give
        // indices 0, 1 and 2.
        safeColors.Add(Helper.ColorToOne(172, 135, 140));
        dangerColors.Add(Helper.ColorToOne(118, 122, 152));
        towerColors.Add(Helper.ColorToOne(106, 198, 178));
        backStartColors.Add(Helper.ColorToOne(255, 195, 134));
        backEndColors.Add(Helper.ColorToOne(182, 102, 94));
        brfColors.Add(Helper.ColorToOne(240, 211, 181));
        brColors1.Add(Helper.ColorToOne(179, 78, 87));
        brColors2.Add(Helper.ColorToOne(199, 110, 95));

        safeColors.Add(Helper.ColorToOne(140, 191, 206));
        dangerColors.Add(Helper.ColorToOne(117, 111, 165));
        towerColors.Add(Helper.ColorToOne(131, 194, 165));
        backStartColors.Add(Helper.ColorToOne(0, 58, 100));
        backEndColors.Add(Helper.ColorToOne(00, 83, 104));
        brfColors.Add(Helper.ColorToOne(185, 233, 244));
        brColors1.Add(Helper.ColorToOne(128, 94, 166));
        brColors2.Add(Helper.ColorToOne(160, 109, 192));

        safeColors.Add(Helper.ColorToOne(166, 194, 211));
        dangerColors.Add(Helper.ColorToOne(77, 109, 211));
        towerColors.Add(Helper.ColorToOne(124, 198, 141));
        backStartColors.Add(Helper.ColorToOne(149, 230, 255));
        backEndColors.Add(Helper.ColorToOne(68, 127, 153));
        brfColors.Add(Helper.ColorToOne(125, 145, 157));
        brColors1.Add(Helper.ColorToOne(50, 109, 170));
        brColors2.Add(Helper.ColorToOne(68, 143, 199));

        // win is still false on the first Init, so Reset also zeroes sumScore here.
        Reset();
    }

    public void Reset() {
        gameover = false;
        ballY = 0;
        colliderCount = 0;
        breakCount = 0;
        currentBoxcollider = 0;
        haveAccelerateBuff = false;
        accelerateFloor = 0;
        revival = 1;
        floorScore = 0;
        // Only a loss or the first start clears the running total; after a win sumScore carries
        // into the next level.
        if (!win)
            sumScore = 0;
        falledFloor = 0;
        levelFloor = 0;
        firstCollider = true;
    }

    /// <summary>
    /// Empty: the model has no per-tick work.
    /// </summary>
    public void Tick(float interval) {
    }


    public void SetRotation(float rotate) {
        if (rotateDelegate != null)
            rotateDelegate(rotate);
    }

    public void SetLevelId(string levelId) {
        // Null or empty ids are ignored, so createLevelDelegate never sees them.
        if (string.IsNullOrEmpty(levelId))
            return;
        if (createLevelDelegate != null)
            createLevelDelegate(levelId);
    }

    public void SetBallTrans(float transY, Vector3 distance, bool breakFloor) {
        if (ballFallingDelegate != null)
            ballFallingDelegate(transY, distance, breakFloor);
    }

    public void StartGame(string levelId, bool newLevel = true) {
        var dict = new System.Collections.Generic.Dictionary<string, string>();
        // newLevel changes only the reported action, NewLevel or RestartLevel.
        SingleInstance<FlurryManager>.Instance.Log("other_battleStart", newLevel ? Action.NewLevel : Action.RestartLevel, dict);
        // Each start counts as one ShowAd request; RevivalGame does not.
        SingleInstance<AdManager>.Instance.ShowAd(false);

        // Reset runs after the log, which already read currentLevel, and before the delegate so
        // listeners see cleared counters and the new levelConfig.
        Reset();

        levelConfig = SingleInstance<LevelXml>.Instance.dicLevels[levelId];

        if (startGameDelegate != null)
            startGameDelegate(levelId);
    }

    public void RevivalGame(string levelId) {
        // Unlike Reset, this keeps revival, sumScore, falledFloor, levelFloor and firstCollider,
        // so a revived run continues its score and floor progress.
        gameover = false;
        ballY = 0;
        colliderCount = 0;
        breakCount = 0;
        currentBoxcollider = 0;
        haveAccelerateBuff = false;
        accelerateFloor = 0;
        floorScore = 0;

        levelConfig = SingleInstance<LevelXml>.Instance.dicLevels[levelId];
        if (revivalGameDelegate != null)
            revivalGameDelegate(levelId);
    }

    public void GameOver(bool status) {
        var dict = new System.Collections.Generic.Dictionary<string, string>();
        // A win reports type 0 with an empty deadLevel; a loss reports type 1 with the first entry
        // of floorNames.
        dict.Add("type", status ? "0" : "1");
        dict.Add("deadLevel", status ? string.Empty : floorNames[0]);
        SingleInstance<FlurryManager>.Instance.Log("other_battleEnd", status ? Action.PassLevel : Action.Died, dict);

        // The event is logged before win and gameover change, and listeners of gameOverDelegate
        // then see the new result.
        win = status;
        gameover = true;
        if (gameOverDelegate != null)
            gameOverDelegate(status);
    }
}

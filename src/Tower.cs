/*
 * Builds the tower for a level and turns ball events into broken floors and score. Init subscribes
 * to the DataModel singleton: a start event clears and rebuilds the level, and rotate events spin
 * the tower. Falling events move the tower and break the top remaining floor once the ball is far
 * enough below it, while breakdown events break that floor at once. Building appends one entry per
 * floor, top first, to floorAni, floorGo, model.ruler (the floor heights) and model.floorNames.
 * Each break removes the first ruler entry and the first name, so those two stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tower : MonoBehaviour
{

    public Transform trans;
    /// <summary>
    /// Parent of every built piece; Clear destroys all of its children.
    /// </summary>
    public GameObject columns;
    /// <summary>
    /// Prefabs cloned under columns: column for each floor below the top, roof for the top floor,
    /// and bottomFloor and bottom for the two base pieces.
    /// </summary>
    public GameObject column;
    public GameObject bottom;
    public GameObject roof;
    public GameObject bottomFloor;

    const float TOWER_X_BOUND = 6.42f;// the start position world(0,0,0)
    const float TOWER_Y_BOUND = 10.2f;// the girl position y
    const float TOWER_Z_BOUND = -27f;
    /// <summary>
    /// Vertical spacing of floors: the floor built at loop step i sits at y = -i * 1.3, so step 3
    /// is at -3.9 and step 4 at -5.2, while the top floor sits at -2.76.
    /// </summary>
    const float COLUMN_HEIGHT = 1.3f;

    int floors = 0;
    private DataModel model;
    /// <summary>
    /// One entry per built floor in build order, so entry 0 is the top floor. Entries are not
    /// removed on a break, which is why the break code computes an index from the floor height.
    /// </summary>
    List<FloorAnimator> floorAni = new List<FloorAnimator>();
    List<GameObject> floorGo = new List<GameObject>();
    float sumDistance = 0;

    bool start = false;

    // Use this for initialization
    void Start()
    {
        // Init subscribes with += only, so it must run once per Tower, as it does here.
        Init();
        Reset();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        
    }

    public void Init()
    {
        model = SingleInstance<DataModel>.Instance;
        model.rotateDelegate += OnRotate;
        model.startGameDelegate += OnStartGame;
        model.ballFallingDelegate += OnFalling;
        model.breakdownDelegate += OnBreakdown;
    }

    public void Reset()
    {
        start = false;
        trans.localPosition = new Vector3(TOWER_X_BOUND, TOWER_Y_BOUND, TOWER_Z_BOUND);
        trans.localEulerAngles = Vector3.zero;
        trans.localScale = Vector3.one;
    }

    void OnStartGame(string levelId)
    {
        Reset();
        CreateLevel(levelId);
    }

    void OnRotate(float rotate)
    {
        // Rotations accumulate: two events of -3 leave the tower at -6 degrees around y.
        trans.localEulerAngles += new Vector3(0, rotate, 0);
    }

    void OnFalling(float transY, Vector3 distance, bool breakFloor)
    {
        // The tower is moved by the negated distance on every call, whether or not a floor breaks.
        trans.Translate(-distance);
       
        if (breakFloor)
        {
            // Holds the ruler's lock while reading and removing its first entry, which keeps out
            // other code that locks the same object.
            lock (model.ruler)
            {
                if (model.ruler.Count > 0)
                {
                    float markY;
                    // With the buff, the ball must be 0.3 below the floor instead of 0.1 before
                    // the floor breaks.
                    if (model.haveAccelerateBuff)
                        markY = model.ballY + 0.3f;
                    else
                        markY = model.ballY + 0.1f;

                    // Compares in the tower's parent space: with top entry -3.9 and tower y 14.2,
                    // the floor is at 10.3. A ballY of 10.15 gives markY 10.25 and the floor
                    // breaks; with the buff, markY is 10.45 and it does not break yet.
                    if (markY < model.ruler.First.Value + trans.localPosition.y)
                    {
                        float height = model.ruler.First.Value - 0.1f;
                        // The 0.1 pulls the height just below the mark, so truncation toward zero
                        // cannot stop one step short on an exact multiple. The roof gives -2.86 /
                        // 1.3 = -2.2, truncated to -2, index 0; -3.9 gives -4.0 / 1.3 = -3.08,
                        // truncated to -3, index 1. In general, step i maps to index i - 2.
                        int index = -(int)(height / COLUMN_HEIGHT) - 2;//计算倒下物体的偏移量
                        if (floorAni[index] != null)
                        {
                            // The floor's name is the number string assigned at build time.
                            model.breakFloorName = floorAni[index].name;
                            floorAni[index].PlayAnimator(false);
                            // After the first entry is removed, the next floor down is the one
                            // tested on the next event.
                            model.ruler.RemoveFirst();

                            #region 加分计算
                            // Without the buff, each break raises breakCount and scores breakCount
                            // times currentLevel: on level 3, with breakCount going from 1 to 2,
                            // the floor is worth 6.
                            if (!model.haveAccelerateBuff)
                            {
                                model.breakCount++;
                                model.floorScore = model.breakCount * model.currentLevel;
                            }
                            else
                            {
                                // With the buff, the multiplier is accelerateNotCollider, raised
                                // per break. After Define.ACCELERATE_FLOOR such breaks the buff
                                // ends, the counters reset and breakCount becomes
                                // Define.BREAK_COUNT.
                                model.accelerateNotCollider++;
                                model.floorScore =model.currentLevel * (model.accelerateNotCollider);
                                model.accelerateFloor++;
                                if (model.accelerateFloor == Define.ACCELERATE_FLOOR)
                                {
                                    model.accelerateNotCollider = 1;
                                    model.accelerateFloor = 0;
                                    model.haveAccelerateBuff = false;
                                    model.breakCount = Define.BREAK_COUNT;
                                }
                            }

                            model.sumScore += model.floorScore;
                            #endregion

                            // falledFloor feeds the lobby's progress bar and completion
                            // percentage.
                            model.falledFloor++;
                            model.scoreDelegate();
                            // Trimmed from the front together with the ruler, so names and heights
                            // stay aligned.
                            model.floorNames.RemoveAt(0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Breaks the top remaining floor at once, with no ball-height check, and plays its animator
    /// with true instead of false.
    /// </summary>
    void OnBreakdown()
    {
        lock (model.ruler)
        {
            if (model.ruler.Count > 0)
            {
                float height = model.ruler.First.Value - 0.1f;
                int index = -(int)(height / COLUMN_HEIGHT) - 2;//计算倒下物体的偏移量
                if (floorAni[index] != null)
                {
                    model.breakFloorName = floorAni[index].name;
                    floorAni[index].PlayAnimator(true);
                    model.ruler.RemoveFirst();

                    #region 加分计算
                    // The base value is currentLevel alone, and unlike OnFalling, breakCount is
                    // not raised.
                    model.floorScore = model.currentLevel;
                    model.falledFloor++;

                    // During the buff the multiplier is accelerateNotCollider, which this path
                    // does not increase, while accelerateFloor still counts toward the end of the
                    // buff.
                    if (model.haveAccelerateBuff)
                    {
                        model.floorScore = model.currentLevel * (model.accelerateNotCollider);
                        model.accelerateFloor++;
                        if (model.accelerateFloor == Define.ACCELERATE_FLOOR)
                        {
                            model.accelerateNotCollider = 1;
                            model.accelerateFloor = 0;
                            model.haveAccelerateBuff = false;
                            model.breakCount = Define.BREAK_COUNT;
                        }
                    }
                    model.sumScore += model.floorScore;
                    #endregion

                    model.scoreDelegate();
                    model.floorNames.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// Builds a level from a fixed list: one floor per SpecialLevelConfig entry, in order, with
    /// that entry's model id and angle.
    /// </summary>
    void CreateSpecialLevel(LevelConfig levelConfig)
    {
        Clear();

        List<string> models = new List<string>();
        List<float> angles = new List<float>();

        foreach (SpecialLevelConfig con in levelConfig.specialLevels)
        {
            models.Add(con.modelId);
            angles.Add(con.angle);
        }

        int carropNums = 0;
        float cratingRate = levelConfig.temRate;

        System.Random random = new System.Random();
        // floors is the entry count, so with 20 entries the loop below builds steps 2 to 21.
        floors = models.Count;

        model.levelFloor = floors;

        // Picks a color index different from the last level's, so safeColors needs at least two
        // entries or this loop cannot end. The same index selects the background and all tower
        // colors below.
        int index = random.Next(model.safeColors.Count);
        while(index == model.colorIndex)
            index = random.Next(model.safeColors.Count);

        model.colorIndex = index;

        GameObject background = GameObject.Find("Scene/Background");
        Background backgroundsc = background.GetComponent<Background>();
        backgroundsc.Play(index);

        // Starts at 1, so floor names here begin at "2", while CreateNormalLevel starts at 0 and
        // its names begin at "1".
        model.floorIndex = 1;
        GameObject go = null;
        MeshRenderer child = null;

        // Steps 0 and 1 build nothing; step 2 is the roof at -2.76, and each later step is a
        // column at -i * 1.3.
        for (int i = 0; i < floors + 2; i++)
        {
            if (i < 2)
                continue;

            if (i == 2)
            {
                go = NGUITools.AddChild(columns.gameObject, roof);
                go.SetActive(true);
                go.transform.localPosition = new Vector3(0, -2.76f, 0);
                child = go.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
                child.materials[0].color = model.brfColors[index];
                child.materials[4].color = model.brfColors[index];
                child.materials[2].color = model.brColors1[index];
                child.materials[6].color = model.brColors2[index];
            }
            else
            {
                go = NGUITools.AddChild(columns.gameObject, column);
                go.SetActive(true);
                go.transform.localPosition = new Vector3(0, -i * COLUMN_HEIGHT, 0);
                child = go.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
                child.materials[2].color = model.brfColors[index];
                child.materials[5].color = model.brfColors[index];
            }

            if (i < 2)
                continue;

            // Step i uses config entry i - 2, so steps 2..floors+1 cover entries 0..floors-1 in
            // order.
            string modelId = i > 1 ? models[i - 2] : "101";
            model.floorNames.Add(modelId);

            // Each floor is parented to the column just built, at its origin, so it takes that
            // column's height.
            GameObject floor = SingleInstance<ResourceManager>.Instance.InstanceObj(modelId);
            floor.SetActive(true);
            floor.name = (++model.floorIndex).ToString();
            floor.transform.parent = go.transform;
            floor.transform.localPosition = Vector3.zero;

            // The top floor is always set to -42 degrees, and the config angle of entry 0 is not
            // applied.
            floor.transform.localEulerAngles = new Vector3(0, i == 2 ? -42 : angles[i - 2], 0);


            // Items go only on steps 4 to floors - 4; with 20 floors, that is steps 4 to 16, with
            // at most itemNumLimit items.
            if (carropNums < levelConfig.itemNumLimit && i > 3 && i < floors - 3)
            {
                // rate runs from 1 to 99, so a temRate of 25 passes 25 of the 99 values.
                int rate = random.Next(1, 100);

                if (rate <= cratingRate)
                {
                    //增加萝卜道具
                    carropNums++;

                    int pf = random.Next(360);
                    GameObject item = SingleInstance<ResourceManager>.Instance.InstanceObj("jiasubaoshi");
                    item.transform.parent = floor.transform;
                    item.name = Define.RADISH;

                    // Places the item on a circle of radius 0.95 at pf degrees: pf 0 gives (0.95,
                    // 0.3, 0), and pf 90 about (0, 0.3, 0.95).
                    float x = 0.95f * Mathf.Cos(pf * Mathf.PI / 180.0f);
                    float z = 0.95f * Mathf.Sin(pf * Mathf.PI / 180.0f);
                    item.transform.localPosition = new Vector3(x, 0.3f, z);
                }
            }

            FloorAnimator fa = floor.GetComponent<FloorAnimator>();
            fa.Init(index);
            floorAni.Add(fa);
            // Clear left the ruler empty, so the first floor gets the roof height -2.76 and each
            // later one -i * 1.3, listing heights top-down in the same order as floorAni.
            if (model.ruler.Count == 0)
            {
                model.ruler.AddFirst(-2.76f);
            }
            else
            {
                model.ruler.AddLast(-i * COLUMN_HEIGHT);
            }

            floorGo.Add(floor);
        }

        // Both base pieces go one step below the last floor: with 20 floors, at -(22 * 1.3) =
        // -28.6.
        GameObject bottomFloorColumn = NGUITools.AddChild(columns.gameObject, bottomFloor);
        bottomFloorColumn.SetActive(true);
        bottomFloorColumn.transform.localPosition = new Vector3(0, -((floors + 2) * COLUMN_HEIGHT), 0);
        MeshRenderer bottomFloorColumnChild = bottomFloorColumn.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
        bottomFloorColumnChild.materials[0].color = model.brfColors[index];
        bottomFloorColumnChild.materials[5].color = model.brfColors[index];
        bottomFloorColumnChild.materials[1].color = model.brColors1[index];
        bottomFloorColumnChild.materials[2].color = model.brColors2[index];

        GameObject bottomColumn = NGUITools.AddChild(columns.gameObject, bottom);
        bottomColumn.SetActive(true);
        bottomColumn.transform.localPosition = new Vector3(0, -((floors + 2) * COLUMN_HEIGHT), 0);
        bottomColumn.transform.localEulerAngles = Vector3.zero;
        MeshRenderer mr = bottomColumn.transform.Find("N_fan_shaped_360/N_fan_shaped_90").GetComponent<MeshRenderer>();
        mr.materials[0].color = model.safeColors[index];
        mr = bottomColumn.transform.Find("N_fan_shaped_360/N_fan_shaped_90_1").GetComponent<MeshRenderer>();
        mr.materials[0].color = model.safeColors[index];
        mr = bottomColumn.transform.Find("N_fan_shaped_360/N_fan_shaped_90_2").GetComponent<MeshRenderer>();
        mr.materials[0].color = model.safeColors[index];
        mr = bottomColumn.transform.Find("N_fan_shaped_360/N_fan_shaped_90_3").GetComponent<MeshRenderer>();
        mr.materials[0].color = model.safeColors[index];
    }

    /// <summary>
    /// Builds a random level: the floor count comes from the config range, and each floor's model
    /// comes from the list named by modelListId.
    /// </summary>
    void CreateNormalLevel(LevelConfig levelConfig)
    {
        Clear();

        int carropNums = 0;
        float cratingRate = levelConfig.temRate;

        System.Random random = new System.Random();
        // The upper bound of Next is exclusive, so the +1 makes maxFloor reachable: min 20 and max
        // 30 give 20 to 30 floors.
        floors = random.Next(levelConfig.minFloor, levelConfig.maxFloor + 1);

        model.levelFloor = floors;

        ModelConfig modelConfig = SingleInstance<ModelXml>.Instance.dicModels[levelConfig.modelListId];
        if (modelConfig == null)
            return;

        int index = random.Next(model.safeColors.Count);
        while (index == model.colorIndex)
            index = random.Next(model.safeColors.Count);

        model.colorIndex = index;

        GameObject background = GameObject.Find("Scene/Background");
        Background backgroundsc = background.GetComponent<Background>();
        backgroundsc.Play(index);

        model.floorIndex = 0;

        string id = string.Empty;
        GameObject go = null;
        MeshRenderer child = null;

        for (int i = 0; i < floors + 2; i++)
        {
            if (i == 2)
            {
                go = NGUITools.AddChild(columns.gameObject, roof);
                go.SetActive(true);
                go.transform.localPosition = new Vector3(0, -2.76f, 0);
                child = go.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
                child.materials[0].color = model.brfColors[index];
                child.materials[4].color = model.brfColors[index];
                child.materials[2].color = model.brColors1[index];
                child.materials[6].color = model.brColors2[index];
            }
            else if (i > 2)
            {
                go = NGUITools.AddChild(columns.gameObject, column);
                go.SetActive(true);
                go.transform.localPosition = new Vector3(0, -i * COLUMN_HEIGHT, 0);
                child = go.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
                child.materials[2].color = model.brfColors[index];
                child.materials[5].color = model.brfColors[index];
            }

            if (i < 2)
                continue;

            // A model is drawn even on step 2 but replaced by "101". Later steps redraw until the
            // id differs from the previous floor's, which needs at least two distinct ids among
            // the first count entries.
            string modelId = modelConfig.modelList[random.Next(modelConfig.count)];
            if (i == 2)
            {
                modelId = "101";
            }
            else
            {
                while (modelId.Equals(id))
                {
                    modelId = modelConfig.modelList[random.Next(modelConfig.count)];
                }
            }

            id = modelId;

            model.floorNames.Add(modelId);

            GameObject floor = SingleInstance<ResourceManager>.Instance.InstanceObj(modelId);
            floor.SetActive(true);
            floor.name = (++model.floorIndex).ToString();
            floor.transform.parent = go.transform;
            floor.transform.localPosition = Vector3.zero;

            // The top floor gets -42 degrees, and every other floor a random whole angle from 0 to
            // 359.
            floor.transform.localEulerAngles = new Vector3(0, i == 2 ? -42 : random.Next(360), 0);
            

            // Items go only on steps 3 to floors - 9: with 20 floors, steps 3 to 11, placed at
            // radius 0.9 and height 0.2.
            if(carropNums < levelConfig.itemNumLimit && i > 2 && i < floors - 8)
            {
                int rate = random.Next(1, 100);

                if (rate <= cratingRate)
                {
                    carropNums++;

                    int pf = random.Next(360);
                    GameObject item = SingleInstance<ResourceManager>.Instance.InstanceObj("jiasubaoshi");
                    item.transform.parent = floor.transform;
                    item.name = Define.RADISH;
                    float x = 0.9f * Mathf.Cos(pf * Mathf.PI / 180.0f);
                    float z = 0.9f * Mathf.Sin(pf * Mathf.PI / 180.0f);
                    item.transform.localPosition = new Vector3(x, 0.2f, z);
                }
            }

            FloorAnimator fa = floor.GetComponent<FloorAnimator>();
            fa.Init(index);
            floorAni.Add(fa);
            if (model.ruler.Count == 0)
            {
                model.ruler.AddFirst(-2.76f);
            }
            else
            {
                model.ruler.AddLast(-i * COLUMN_HEIGHT);
            }

            floorGo.Add(floor);
        }

        GameObject bottomFloorColumn = NGUITools.AddChild(columns.gameObject, bottomFloor);
        bottomFloorColumn.SetActive(true);
        // Here the bottom floor piece sits 0.1 above the bottom piece, while CreateSpecialLevel
        // puts both at the same height.
        bottomFloorColumn.transform.localPosition = new Vector3(0, -((floors + 2) * COLUMN_HEIGHT) + 0.1f, 0);
        MeshRenderer bottomFloorColumnChild = bottomFloorColumn.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
        bottomFloorColumnChild.materials[0].color = model.brfColors[index];
        bottomFloorColumnChild.materials[5].color = model.brfColors[index];
        bottomFloorColumnChild.materials[1].color = model.brColors1[index];
        bottomFloorColumnChild.materials[2].color = model.brColors2[index];

        GameObject bottomColumn = NGUITools.AddChild(columns.gameObject, bottom);
        bottomColumn.SetActive(true);
        bottomColumn.transform.localPosition = new Vector3(0, -((floors + 2) * COLUMN_HEIGHT), 0);
        bottomColumn.transform.localEulerAngles = Vector3.zero;
        MeshRenderer mr = bottomColumn.transform.Find("N_fan_shaped_360/N_fan_shaped_90").GetComponent<MeshRenderer>();
        mr.materials[0].color = model.safeColors[index];
        mr = bottomColumn.transform.Find("N_fan_shaped_360/N_fan_shaped_90_1").GetComponent<MeshRenderer>();
        mr.materials[0].color = model.safeColors[index];
        mr = bottomColumn.transform.Find("N_fan_shaped_360/N_fan_shaped_90_2").GetComponent<MeshRenderer>();
        mr.materials[0].color = model.safeColors[index];
        mr = bottomColumn.transform.Find("N_fan_shaped_360/N_fan_shaped_90_3").GetComponent<MeshRenderer>();
        mr.materials[0].color = model.safeColors[index];
    }

    void CreateLevel(string levelId)
    {
        // Both builders call Clear again themselves.
        Clear();        

        LevelConfig levelConfig = SingleInstance<LevelXml>.Instance.dicLevels[levelId];
        if (levelConfig == null)
            return;

        // A random flag or an empty configId gives a generated level; otherwise, the fixed list in
        // specialLevels is used.
        if (levelConfig.isRandom || string.IsNullOrEmpty(levelConfig.configId))
        {
            CreateNormalLevel(levelConfig);
        }
        else
        {
            CreateSpecialLevel(levelConfig);
        }

    }

    /// <summary>
    /// Empties all per-level lists and destroys every piece under columns; the builders rely on the
    /// empty ruler to put the roof height first.
    /// </summary>
    void Clear()
    {
        floorGo.Clear();
        floorAni.Clear();
        model.ruler.Clear();
        model.floorNames.Clear();

        NGUITools.DestroyChildren(columns.transform);
    }
}

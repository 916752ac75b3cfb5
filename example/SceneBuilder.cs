using System;
using UnityEngine;

/// <summary>
/// Builds what the Unity scene and its assets hold, as blank placeholders: the objects the scripts look
/// up or bind, and the prefabs and clips registered in Resources.
/// </summary>
public static class SceneBuilder
{
    // Slots every 45 degrees round each floor model: S safe, D danger, _ gap.
    static readonly string[] layouts = {
        "101", "SSSS___S", "102", "S_SDS_SD", "103", "DS_SSD_S", "104", "SSD_DSS_",
        "105", "_SSD_SDS", "106", "SDS_SS_D", "107", "D_SSD_SS", "108", "SS_DSDS_",
    };

    public static void Build()
    {
        GameObject scene = new GameObject("Scene");
        scene.AddComponent<Scene>();
        GameObject back = Child(scene, "Background");
        Background background = back.AddComponent<Background>();
        background.render = back.AddComponent<MeshRenderer>();
        background.childRender = Child(back, "Far").AddComponent<MeshRenderer>();

        BuildBattle();
        BuildTower();

        GameObject uiCamera = new GameObject("UICamera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();

        // The clips are registered before BuildWindow runs, because it loads Sound/back from
        // Resources.
        foreach (var clip in new[] { "back:30", "gameover:1", "normalcollider:0.3", "radish:0.5", "victory:1.5", "break:0.5", "accelerate:1" })
        {
            string[] c = clip.Split(':');
            // Each entry is name:seconds, and the seconds become mono samples at 44100 Hz: back:30
            // gives 1,323,000 samples, a 30-second clip. InvariantCulture makes 0.3 parse the same
            // under a comma-decimal locale.
            Resources.Add("Sound/" + c[0], AudioClip.Create(c[0], (int)(float.Parse(c[1], System.Globalization.CultureInfo.InvariantCulture) * 44100), 1, 44100, false));
        }
        Resources.Add("Prefab/LobbyWindow", BuildWindow());
        // layouts is read in pairs, a prefab id and then its layout, so its length must stay even.
        for (int i = 0; i < layouts.Length; i += 2)
            Resources.Add("Prefab/" + layouts[i], BuildFloor(layouts[i], layouts[i + 1]));
        // An angle and radius of 0 put the pickup on the tower's axis.
        GameObject pickup = Piece(new GameObject("jiasubaoshi"), Define.TAG_ACCELERATE, 0f, 0f, new Vector3(0.3f, 0.3f, 0.3f));
        Resources.Add("Prefab/jiasubaoshi", pickup);

        // This runs after BuildTower. Find only returns an active object, so Tower must stay
        // active.
        new GameObject("Game").AddComponent<Game>().tower = GameObject.Find("Tower");
    }

    static void BuildBattle()
    {
        GameObject battle = new GameObject("Battle");
        GameObject girl = Child(battle, "xiaojingling");
        girl.transform.localPosition = new Vector3(Define.BALL_BORN_X, Define.BALL_BORN_Y, Define.BALL_BORN_Z);
        Ball ball = girl.AddComponent<Ball>();
        ball.enabled = false;
        ball.trans = girl.transform;
        ball.animator = girl.AddComponent<Animator>();
        var land = new AnimationClip { name = "land", length = 0.5f };
        // The event sits at the clip's end. Animator time is clamped to the length, so OnJumpEnd
        // fires once the landing has played through.
        land.events = new[] { new AnimationEvent { time = land.length, functionName = "OnJumpEnd" } };
        ball.animator.clips.Add(land);
        ball.audioSource = girl.AddComponent<AudioSource>();
        ball.accelerateAudioSource = Child(girl, "accelerateSound").AddComponent<AudioSource>();
        ball.fallingEffect = Child(battle, "fallingEffect");
        ball.accelerateEffect = Child(battle, "accelerateEffect");
        ball.colliderEffect = Child(battle, "colliderEffect").AddComponent<ParticleSystem>();
        ball.markEffect = Child(battle, "markEffect").AddComponent<ParticleSystem>();
        ball.diedEffect = Child(battle, "diedEffect").AddComponent<ParticleSystem>();
        ball.girlParticleSystem = Child(battle, "girlParticle").AddComponent<ParticleSystem>();

        GameObject bone = Child(girl, "bone");
        bone.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        BoneCollider boneCollider = bone.AddComponent<BoneCollider>();
        boneCollider.capsuleCollider = bone.AddComponent<CapsuleCollider>();
        boneCollider.rigid = bone.AddComponent<Rigidbody>();
        ball.bone = bone;
        Child(battle, "xiaonvhaishibai");
    }

    static void BuildTower()
    {
        GameObject towerGo = new GameObject("Tower");
        Tower tower = towerGo.AddComponent<Tower>();
        tower.trans = towerGo.transform;
        tower.columns = Child(towerGo, "columns");
        tower.column = Column(towerGo, "column");
        tower.roof = Column(towerGo, "roof");
        tower.bottomFloor = Column(towerGo, "bottomFloor");
        tower.bottom = Child(towerGo, "bottom");
        // While bottom is inactive, Find does not return it or anything under it.
        tower.bottom.SetActive(false);
        GameObject quarters = Child(tower.bottom, "N_fan_shaped_360");
        string[] names = { "N_fan_shaped_90", "N_fan_shaped_90_1", "N_fan_shaped_90_2", "N_fan_shaped_90_3" };
        for (int i = 0; i < names.Length; i++)
            Piece(Child(quarters, names[i]), Define.TAG_BOTTOM, 45 + 90 * i, 0.6f, new Vector3(1.2f, 0.2f, 1.2f));
    }

    static GameObject BuildWindow()
    {
        GameObject root = new GameObject("LobbyWindow");
        LobbyWindow w = root.AddComponent<LobbyWindow>();
        w.sound = root.AddComponent<AudioSource>();
        w.sound.clip = (AudioClip)Resources.Load("Sound/back", typeof(AudioClip));
        w.moveTrigger = Child(root, "moveTrigger");
        w.scoreBack = Child(root, "scoreBack");
        w.scoreBack.AddComponent<TweenAlpha>();
        w.curentScore = Label(w.scoreBack, "score");
        w.curentScore.text = "0";
        w.currentLevel = Label(root, "currentLevel");
        w.nextLevelBack = Child(root, "nextLevelBack");
        w.nextLevel = Label(root, "nextLevel");
        w.progress = Child(root, "progress").AddComponent<UISprite>();
        w.bestGo = Child(root, "best");
        w.bestValue = Label(w.bestGo, "bestValue");
        w.completedGo = Child(root, "completed");
        w.completedValue = Label(w.completedGo, "completedValue");
        w.gameOver = Child(root, "gameOver");
        w.gameOver.SetActive(false);
        w.gameOverTips = Label(w.gameOver, "tips");
        w.revival = Child(w.gameOver, "revival");
        w.coverBg = Child(root, "coverBg");

        w.scoreTemplate = Child(root, "scoreTemplate");
        w.scoreTemplate.SetActive(false);
        ScoreTemplate score = w.scoreTemplate.AddComponent<ScoreTemplate>();
        score.tweenAlpha = w.scoreTemplate.AddComponent<TweenAlpha>();
        score.tweenPosition = w.scoreTemplate.AddComponent<TweenPosition>();
        score.tweenScale = w.scoreTemplate.AddComponent<TweenScale>();
        score.scoreLabel = Label(w.scoreTemplate, "label");
        return root;
    }

    // A floor model: a piece for each safe or danger slot, none for a gap.
    static GameObject BuildFloor(string id, string layout)
    {
        GameObject floor = new GameObject(id);
        floor.AddComponent<FloorAnimator>();
        for (int slot = 0; slot < layout.Length; slot++)
        {
            if (layout[slot] == '_') continue;
            // Slot n sits at n*45 degrees, 0.85 from the axis, so slot 2 lands at (0.85, 0, 0).
            GameObject piece = Piece(Child(floor, "piece" + slot), layout[slot] == 'S' ? Define.TAG_SAFE : Define.TAG_DANGER, slot * 45, 0.85f, new Vector3(0.44f, 0.2f, 0.44f));
            piece.AddComponent<Animator>();
        }
        return floor;
    }

    // A tagged box with a collider, placed at an angle round the tower's axis.
    static GameObject Piece(GameObject piece, string tag, float angle, float radius, Vector3 size)
    {
        piece.tag = tag;
        // Degrees become radians here. 0 degrees points along +z and 90 along +x.
        piece.transform.localPosition = new Vector3(radius * Mathf.Sin(angle * Mathf.PI / 180), 0, radius * Mathf.Cos(angle * Mathf.PI / 180));
        piece.transform.localScale = size;
        piece.AddComponent<MeshRenderer>();
        piece.AddComponent<MeshCollider>();
        return piece;
    }

    // An inactive template with the model's renderer two levels down, holding seven materials.
    static GameObject Column(GameObject parent, string name)
    {
        GameObject column = Child(parent, name);
        column.SetActive(false);
        MeshRenderer mesh = Child(Child(column, "model"), "mesh").AddComponent<MeshRenderer>();
        // The int array only sets the count of seven. Each element is a new Material, so the
        // materials are not shared.
        mesh.materials = Array.ConvertAll(new int[7], i => new Material());
        return column;
    }

    static UILabel Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<UILabel>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}

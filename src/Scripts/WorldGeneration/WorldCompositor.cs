/*
 * Builds an endless runner's world as the spawner moves right: each frame it extends the main
 * ground and each active parallax background by a fixed-width slice once the spawner passes that
 * layer's next threshold, bending the new edge to a sine-sum height. A threshold two slices ahead
 * advances the level, saves new records and places obstacles from SequenceManager on the ground
 * collider. Player x between two marks fills the goal bar toward the next reward level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.Experimental.U2D;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

public class WorldCompositor : MonoBehaviour {
    public static WorldCompositor instance;
    
    public float sliceSize = 25.0f;
    public float spawnSize = 5.0f;
    public SpriteShapeController mainController;
    public bool test = false;
    private float timeLast;
    private float baseHeight = 15.0f;
    public float firstGeneratedChunkX = 225.0f;
    public List<List<ShapeControlPoint>> slices = new List<List<ShapeControlPoint>>();
    /// <summary>
    /// One slice counter per parallax background, in the same order as parallax.backgrounds; filled
    /// in Start.
    /// </summary>
    List<int> backgroundIndexes = new List<int>();
    private int sliceIndex;
    private int spawnIndex;
    public Transform spawnerTransform;
    public float position;
    public PersParallax parallax;
    public int superSeed;
    public List<Sprite> goalTextures = new List<Sprite>();
    
    public int currentLevel { get; private set; } = 1; // Note that currentLevel denotes a *new* level that the runner has not really reached completely yet 
    public int maxLevel = 4;
    public float[] levelLengths = { 100f, 200f, 300f };
    public PolygonCollider2D groundCollider;
    
    public Image goalImage;
    public Text levelText;
    public TransitionSlider levelFiller;
    /// <summary>
    /// The x where the current level began; the level ends once the spawner passes this plus
    /// LevelLength(currentLevel).
    /// </summary>
    float currentLevelStartX;
    float measureProgressFromX;
    float nextUnlockAtX;
    
    float objectSpawnX;
    
    /// <summary>
    /// Registers the singleton, then multiplies the main camera's culling matrix by a huge
    /// orthographic box shifted along z; this matrix changes only what gets culled, not how the
    /// scene is drawn.
    /// </summary>
    void Awake() {
        instance = this;

        //pretty messy no_in_game_effect hack of culling everything that is in the overlay camera
        //source: https://answers.unity.com/questions/388385/how-to-cull-objects-at-camera-but-not-in-editor-sc.html
        Camera.main.cullingMatrix = 
            Matrix4x4.Ortho(-99999, 99999, -99999, 99999, 0.001f, 99999) *
            Matrix4x4.Translate(Vector3.forward * -99999 / 2f) *
            Camera.main.cullingMatrix;
    }
    
	// Start is called before the first frame update
	void Start() {
        foreach (Transform background in parallax.backgrounds) {
            backgroundIndexes.Add(0);
        }

        foreach (SpriteRenderer attached in parallax.gameObject.GetComponentsInChildren<SpriteRenderer>()) {
            attached.allowOcclusionWhenDynamic = false;
        }
        
        if (superSeed == 0) {
            // set the seed randomly if not decided to be specified
            superSeed = UnityEngine.Random.Range(1, 100000);
        }
        
        objectSpawnX = firstGeneratedChunkX;

        currentLevelStartX = firstGeneratedChunkX;
        currentLevel = maxLevelReached();
        refreshDistanceToNextUnlock();
        nextUnlockAtX += firstGeneratedChunkX; // level lengths shouldn't be for the very first unit stretch already loaded
        
        SequenceManager.instance.SetSequenceLevel(currentLevel);

        updateSliderGoalText();
    }

    // the last length goes on for the levels past it
    public float LevelLength(int level) {
        // Level 1 reads index 0; with three lengths, level 5 reads index Min(5, 3) - 1 = 2, giving
        // 300.
        return levelLengths[Mathf.Min(level, levelLengths.Length) - 1];
    }

    /// <summary>
    /// The goal bar's end is the player's x plus the level lengths from the current level on,
    /// stopping at the first level with a reward not yet unlocked; at level 2 with only level 3
    /// holding such a reward, it ends 200 + 300 units ahead.
    /// </summary>
    void refreshDistanceToNextUnlock() {
        measureProgressFromX = PlatformerCharacter2D.player.position.x;
        nextUnlockAtX = measureProgressFromX;
        
        for (int i = currentLevel; i <= maxLevel; i++) {
            nextUnlockAtX += LevelLength(i); // add the next level the goalBar will target
            
            // skip levels without rewards, until we see at least one level with a unlock reward
            if (SequenceManager.instance.RunnerLevelUnlocksSequence[i - 1].unlockedReward != null &&
                !SequenceManager.instance.RunnerLevelUnlocksSequence[i - 1].rewardIsUnlocked) {
                break;
            }
        }
    }
	
    // Update is called once per frame
    void Update() {

        //// generate new terrain:
        for (int i = 0; i < parallax.backgrounds.Length; i++)
        {
            // A background's threshold is checked in its own frame: spawner x plus the main
            // ground's x minus the background's x. With sliceSize 25 and firstGeneratedChunkX 225
            // the thresholds are 75, 100, 125 and so on.
            if (parallax.backgrounds[i].gameObject.activeSelf && NeedNewSlice(spawnerTransform.position.x + this.mainController.transform.position.x - parallax.backgrounds[i].transform.position.x, backgroundIndexes[i]* sliceSize + firstGeneratedChunkX/3.0f))
            {
                AddWorldSlice(sliceSize, parallax.backgrounds[i].gameObject.GetComponent<SpriteShapeController>(), false);
                backgroundIndexes[i]++;
            }
        }
        if (NeedNewSlice(spawnerTransform.position.x, sliceIndex* sliceSize + firstGeneratedChunkX/3.0f))
        {
            // Every SpriteShapeController under the main ground, itself included, gets the same
            // slice and a rebaked collider.
            SpriteShapeController[] controllers = this.mainController.gameObject.GetComponentsInChildren<SpriteShapeController>();
            foreach (SpriteShapeController controller in controllers)
            {
                AddWorldSlice(sliceSize, controller, true);
            }

            sliceIndex++;
        }

        //// add obstacles, enemies, spawn new level etc:
        // spawn stuff in level && end of level events:
        if (NeedNewSlice(spawnerTransform.position.x + sliceSize*2, sliceSize*spawnIndex + firstGeneratedChunkX)) {
            // new level (before spawning stuff, so they belong to the new level)
            if (PlatformerCharacter2D.player) {
                float currentLevelLength = LevelLength(currentLevel);
                if (spawnerTransform.position.x > currentLevelStartX + currentLevelLength) {
                    // Read before the increment: it tells whether the level just finished had a
                    // reward, which is what moves the goal bar.
                    bool lastLevelUnlockedReward = SequenceManager.instance.RunnerLevelUnlocksSequence[currentLevel - 1].unlockedReward != null;
                    
                    currentLevel++; // new level, woo!
                    
                    if (currentLevel > maxLevel) {
                        levelFiller.gameObject.SetActive(false);
                        currentLevel = maxLevel;
                    }
                    else if (currentLevel > maxLevelReached()) {
                        Debug.Log("New level record: " + currentLevel);
                        SaveData.SetString(SaveData.Key.LevelReached, "" + currentLevel);
                    }
                    
                    if (lastLevelUnlockedReward) {
                        refreshDistanceToNextUnlock();
                        updateSliderGoalText();
                    }
                    
                    currentLevelStartX = PlatformerCharacter2D.player.position.x; // track distance progression at global level in world to next level
                }
            }

            // Objects are placed up to the end of the next window, (spawnIndex + 1) * sliceSize +
            // firstGeneratedChunkX.
            SpawnStuff(spawnerTransform.position.x + sliceSize*2,(spawnIndex+1)*sliceSize + firstGeneratedChunkX);
            spawnIndex++;
        }
        
        // this tracks the progress of dash distance towards the next unlock
        levelFiller.sliderValue = Mathf.InverseLerp(measureProgressFromX, nextUnlockAtX, PlatformerCharacter2D.player.position.x);
    }

    /// <summary>
    /// Names the next reward by checking unlocks from the latest down: once the first spell is
    /// available it shows ???, otherwise the label is the ability after the latest one available.
    /// </summary>
    void updateSliderGoalText() {
        if (UnlockManager.instance.firstSpell.IsAvailable()) {
            levelText.text = "???";
        }
        else if (UnlockManager.instance.teleport.IsAvailable()) {
            levelText.text = "Light Spear";
        }
        else if (UnlockManager.instance.doubleJump.IsAvailable()) {
            levelText.text = "Teleport";
        }
        else {
            levelText.text = "Double Jump";
        }
    }
    
    int maxLevelReached() {
        string strlevelreached = SaveData.GetString(SaveData.Key.LevelReached, "1");
        int level = 1;
        int.TryParse(strlevelreached, out level);
        return level;
    }
    
    /// <summary>
    /// Height profile for terrain: a weighted sum of four sine waves with differing frequencies and
    /// phases.
    /// </summary>
    private float Plotter(float x) {
        float f = x;
        const float nF1 = -0.143f;
        const float nF2 = -0.180f;
        const float nF3 = -0.012f;
        const float nF4 = +0.088f;
        const float fPitchLock = +1;

        float y = nF1 * Mathf.Sin(fPitchLock * 1.75f * (f + 1.73f));
        y = y + (nF2 * Mathf.Sin(fPitchLock * 2.96f * (f + 4.98f)));
        y = y + (nF3 * Mathf.Sin(fPitchLock * 6.23f * (f + 3.17f)));
        y = y + (nF4 * Mathf.Sin(fPitchLock * 8.07f * (f + 4.63f)));

        return y;
    }

    public void AddWorldSlice(float distance, SpriteShapeController controller, bool bakeCollider = false)
    {
        // Height of the new edge point: the profile at the spawner's x, scaled by 20, raised by
        // this controller's y so each layer keeps its own height.
        float currentPointY = Plotter(spawnerTransform.position.x)*20 + controller.transform.position.y;

        // beginningPoint takes point 2's x and point 0's y; it is put in front when the spline is
        // trimmed, so the left end keeps the first point's height.
        Vector3 beginningPoint = controller.spline.GetPosition(2);
        beginningPoint.y = controller.spline.GetPosition(0).y;
        // The last two points are copied one slice width to the right; the second last takes the
        // new height while the last keeps its own y.
        Vector3 nextEndPoint = controller.spline.GetPosition(controller.spline.GetPointCount() - 1) + new Vector3(distance, 0, 0);
        Vector3 preEndPoint = controller.spline.GetPosition(controller.spline.GetPointCount() - 2) + new Vector3(distance, 0, 0);
        preEndPoint.y = currentPointY;

        // Reseeds Unity's shared random generator, which later Random calls also draw from; real
        // time since startup is part of the seed, so results also depend on when the slice is
        // made.
        UnityEngine.Random.InitState(superSeed * (int)controller.transform.position.y + (int)(spawnerTransform.position.x) + (int)(Time.realtimeSinceStartup));
        controller.spline.RemovePointAt(controller.spline.GetPointCount() - 1);
        int newSpriteID = UnityEngine.Random.Range(0, controller.spriteShape.angleRanges[0].sprites.Count - 1);
        controller.spline.InsertPointAt(controller.spline.GetPointCount(), preEndPoint);
        controller.spline.SetSpriteIndex(controller.spline.GetPointCount() - 1, newSpriteID);
        controller.spline.InsertPointAt(controller.spline.GetPointCount(), nextEndPoint);
        // The last point gets a neighbouring sprite index, 1 when the pick was 0 and one lower
        // otherwise, so it never matches the second last.
        if (newSpriteID == 0)
            newSpriteID += 1;
        else
            newSpriteID -= 1;
        controller.spline.SetSpriteIndex(controller.spline.GetPointCount() - 1, newSpriteID);

        // Each slice adds one point net (one removed, two inserted); once the count reaches 13,
        // dropping two and inserting one brings it back to 12, so the spline stays bounded.
        if (controller.spline.GetPointCount() > 12)
        {
            controller.spline.RemovePointAt(0);
            controller.spline.RemovePointAt(0);
            controller.spline.InsertPointAt(0, beginningPoint);
        }

        if (bakeCollider) {
            controller.BakeCollider();
        }
    }

    public bool NeedNewSlice(float currentPosition, float nextPosition)
    {
        if (currentPosition > nextPosition) {
            return true;
        }

        return false;
    }

    RaycastHit2D[] groundHits = new RaycastHit2D[20];
    
    public void SpawnStuff(float startX, float endX) {
        // Object to placed, relative distance on x axis, offset upwards from ground (negative = below ground)
        
        while (objectSpawnX < endX) {
            float nextX; float yOffset;
            // SequenceManager hands out the next prefab with its gap from the previous object and
            // its height above the ground; placing stops once objectSpawnX reaches endX, so the
            // last object may land just past it.
            GameObject nextObstacle = SequenceManager.instance.GetNextObstacle(out nextX, out yOffset);
            objectSpawnX += nextX;

            Quaternion groundRotation;
            Vector3 spawnPosition = getPositionOnGround(objectSpawnX, out groundRotation);
            Vector3 heightOffset = Vector3.up * yOffset;
            Quaternion spawnTotalRotation = groundRotation * nextObstacle.transform.localRotation; // apply prefab's rotation as well
            
            GameObject prefabInstance = Instantiate(nextObstacle, spawnPosition + heightOffset, spawnTotalRotation);
            prefabInstance.AddComponent<DestroyLeftOfScreen>(); // hack to make normal prefab behave like an "auto pooled" prefab
            
            MonsterMind mindComponent = prefabInstance.GetComponentInChildren<MonsterMind>();
            if (mindComponent != null) {
                setMonsterMaterial(prefabInstance);
            }
        }
    }
    
    private void setMonsterMaterial(GameObject monsterRootObj) {
        // needed material changing, since I have custom shaders
        
        SpriteRenderer[] spriteRenderers = monsterRootObj.GetComponentsInChildren<SpriteRenderer>();
        SkinnedMeshRenderer[] skinnedMeshRenderers = monsterRootObj.GetComponentsInChildren<SkinnedMeshRenderer>();
        
        foreach (SpriteRenderer sr in spriteRenderers) {
            sr.material = ColorComposition.instance.monsterMaterial;
        }
        foreach (SkinnedMeshRenderer sr in skinnedMeshRenderers) {
            // Reading .material gives this renderer its own material instance; the texture is
            // saved first and put back after the swap so the mesh keeps its own look.
            Texture prevTexture = sr.material.mainTexture;
            sr.material = ColorComposition.instance.monsterMaterial;
            sr.material.mainTexture = prevTexture;
        }
    }

    private Vector2 getPositionOnGround(float x, out Quaternion groundRotation) {
        ContactFilter2D contactFilter = new ContactFilter2D();
        contactFilter.useLayerMask = true;
        contactFilter.layerMask = (1 << groundCollider.gameObject.layer);
        // Casts from y = 1000 straight down for 2000 units against the ground collider's layer
        // only, then takes the first hit that is the ground collider itself.
        int hits = Physics2D.Raycast(new Vector2(x, 1000f), Vector2.down, contactFilter, groundHits, 2000.0f);
        
        for (int i = 0; i < hits && i < groundHits.Length; i++) {
            if (groundHits[i].collider == groundCollider) {
                groundRotation = Quaternion.FromToRotation(Vector3.up, groundHits[i].normal);
                return groundHits[i].point;
            }
        }
        
        groundRotation = Quaternion.identity;
        return new Vector2(x, 0);
	}	
}

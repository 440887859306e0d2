/*
 * Turns a level's list of hazard entries into placed obstacles, reusing a fixed set of trunks plus
 * pooled extras. Init resets the trunks and coins, builds TrunkPositions from LevelMap and starts
 * HazardEvents. HazardEvents places the next entry on a frame only when some trunk is off screen.
 * AddTrunk advances the shared lastXPosition by each entry's x. It then either places a standalone
 * hazard and parks the trunk at x -100, or positions the trunk and attaches the action. It also
 * places coins between successive trunk coin spots and tallies TotalCoins for GameManager's star
 * rating, and after the last entry it puts the end flag 5 units further on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hazard : MonoBehaviour {
    public GameObject[] trunkPrefabs;
    Trunk[] trunks;
    public GameObject FallingTrunk;
    public GameObject EndFlagRef;
    bool IsInit;
    int TotalCoins;

    /// <summary>
    /// Set in Start, so getInstance returns null until this component has started.
    /// </summary>
    static Hazard instance = null;

    // Float order (x, y, Action, delay)
    private List<HazardAction> TrunkPositions = new List<HazardAction>();

    /// <summary>
    /// Its x stays 0 until a trunk is placed, and the gap-coin check needs x above 0. Init does not
    /// reset it.
    /// </summary>
    Vector3 LastCoinPosition = new Vector3(0, 0, 0);
    void Start() {
        instance = this;

    }

    /// <summary>
    /// Each map row holds x offset, y, action code and delay, in that order. A negative level
    /// matches neither branch and leaves the list empty, so HazardEvents places the end flag at
    /// once.
    /// </summary>
    public void BuildLevelMap(int level) {
    
        TrunkPositions = new List<HazardAction>();
        if (level > 0) {
            float[,] Map = LevelMap.GetLevelMap(level);
            for (int i = 0; i < Map.GetLength(0); i++) {
                HazardAction action;
                action = new HazardAction();
                action.x = Map[i, 0];
                action.y = Map[i, 1];
                action.Action = Map[i, 2];
                action.delay = Map[i, 3];
                TrunkPositions.Add(action);
            }
        }
        if (level == 0) {
            float[,] Map = LevelMap.GetLevelMap(0);
            for (int i = 0; i < Map.GetLength(0); i++) {
                HazardAction action;
                action = new HazardAction();
                action.x = Map[i, 0];
                action.y = Map[i, 1];
                action.Action = Map[i, 2];
                action.delay = Map[i, 3];
                TrunkPositions.Add(action);
            }

            // Level 0 adds 5000 random entries, each 4 units apart, at a height from 2.0 to 7.2.
            // TreeMove is chosen when a roll of 0–2 gives 2, and Eagle overrides it when a roll of
            // 0–14 gives 1. So an entry is an Eagle 1 time in 15, TreeMove 14 in 45, and plain 28
            // in 45.
            for (int i = 0; i < 5000; i++) {
                float Action = 0;
                if (Random.Range(0, 3) == 2) {
                    Action = (float)Actions.TreeMove;
                }
                if (Random.Range(0, 15) == 1) {
                    Action = (float)Actions.Eagle;
                }
                HazardAction action;
                action = new HazardAction();
                action.x = 4;
                action.y = Random.Range(2.0f, 7.2f);
                action.Action = Action;
                action.delay = 0;
                TrunkPositions.Add(action);
            }
        }
    }

    public enum Actions { TreeMove = 1, Eagle = 2, FastMoveUp = 3, FastMoveDown = 4, Monkey = 5, HideTop = 6, HideBottom = 7, HoldBird = 8, BeeHive = 9, Snake = 10,
    SeeSaw = 11, FallingTrunk = 12, MovingFallTrunk = 13, Jaguar = 14, TNT = 15, MonkeyMove = 16, CoconutBunch = 17, 
    TrunkMoveAllDown = 18, TrunkMoveAllUp = 19, Hunter = 20, HunterNoTrunk = 21, Caveman = 22, CavemanBehind = 23, RotatingTree = 24 };

    /// <summary>
    /// The first call caches each prefab's Trunk component. Every call stops any running
    /// HazardEvents before the list is replaced, so an old run cannot keep placing entries from the
    /// new list.
    /// </summary>
    public void Init(int LevelNumber) {
        if (IsInit == false) {
            IsInit = true;
            trunks = new Trunk[trunkPrefabs.Length];
            for (int i = 0; i < trunkPrefabs.Length; i++) {
                trunks[i] = trunkPrefabs[i].GetComponent<Trunk>();
            }
        }
        StopAllCoroutines();
        BuildLevelMap(LevelNumber);
        for (int i = 0; i < trunks.Length; i++) {
            trunks[i].Reset();
            // Moves every trunk to x -100, the same spot AddTrunk uses to park a trunk it does not
            // use.
            trunks[i].transform.position = new Vector3(-100, -3, 0);
        }
        // The first entry lands at 5 plus its x offset, since AddTrunk adds before placing.
        lastXPosition = 5;
        PoolManager.getInstance().ResetPool();
        FallingTrunk.SetActive(false);
        EndFlagRef.SetActive(false);
        // FindGameObjectsWithTag returns only active objects, so this hides every coin still
        // showing from the last run.
        GameObject[] Coins = GameObject.FindGameObjectsWithTag("coin");
        for (int i = 0; i < Coins.Length; i++) {
            Coins[i].SetActive(false);
        }
        coinCounter = 0;

        TotalCoins = 0;
        StartCoroutine(HazardEvents());
    }

    /// <summary>
    /// Places at most one entry per frame. The counter only advances when a free trunk exists, so a
    /// frame with none retries the same entry on the next frame.
    /// </summary>
    IEnumerator HazardEvents() {
        int counter = 0;
        while (counter < TrunkPositions.Count) {
            if (GetNextFreeTrunk() != null) {
                AddTrunk(TrunkPositions[counter]);
                counter++;
            }
            yield return null;
        }
        // lastXPosition now holds the x of the last entry, so the flag goes 5 units past it. An
        // empty list puts it at 10.
        EndFlagRef.transform.position = new Vector3(lastXPosition + 5, EndFlagRef.transform.position.y, EndFlagRef.transform.position.z);
        EndFlagRef.SetActive(true);
        yield return null;
    }

    int coinCounter;

    /// <summary>
    /// Level 0 gets no coins. A coin is counted in TotalCoins only when the pool provides one,
    /// which keeps the star threshold tied to the coins that were really placed.
    /// </summary>
    private void AddCoin(Vector2 position) {
        if (GameManager.getInstance().CurrentLevel == 0) {
            return;
        }
        GameObject coin = PoolManager.getInstance().GetPooledCoin();
        if (coin != null) {
            coinCounter++;
            int score = 1;
            coin.transform.position = position;
            coin.SetActive(true);
            Coin CoinScript = coin.GetComponent<Coin>();
            CoinScript.SetScore(score);
            TotalCoins += score;
        }
    }

    public int GetTotalCoins() {
        return TotalCoins;
    }

    /// <summary>
    /// Entries are placed relative to the previous one. From the start value of 5, offsets 4 and 4
    /// give x 9 and then x 13.
    /// </summary>
    private void AddTrunk(HazardAction hazard) {
        bool AllowedCoin = true;
        Trunk trunk = GetNextFreeTrunk();
        trunk.Reset();
        if (trunk == null) {
            return;
        }
        lastXPosition += hazard.x;
        // BeeHive, SeeSaw, TNT, CoconutBunch and RotatingTree return early, before the coin logic,
        // so they neither add coins nor move LastCoinPosition. BeeHive, TNT and CoconutBunch park
        // the trunk only when the pool supplied their object.
        if (hazard.Action == (float)Actions.BeeHive) {
            BeeHive Hive = PoolManager.getInstance().GetPooledBehive();
            if (Hive != null) {
                Hive.DropDelay = hazard.delay;
                Hive.transform.position = new Vector3(lastXPosition, Hive.transform.position.y, Hive.transform.position.z);
                Hive.gameObject.SetActive(true);
                trunk.transform.position = new Vector3(-100, trunk.transform.position.y, trunk.transform.position.z);
            }
            return;
        }
        else if (hazard.Action == (float)Actions.SeeSaw) {
            BeeHive Hive = PoolManager.getInstance().GetPooledBehive();
            if (Hive != null) {
                Hive.DropDelay = hazard.delay;
                Hive.transform.position = new Vector3(lastXPosition, Hive.transform.position.y, Hive.transform.position.z);
                Hive.gameObject.SetActive(true);
            }
            GameObject SeeSawTrunk = PoolManager.getInstance().GetPooledSeeSaw();
            if (SeeSawTrunk != null) {
                // The seesaw goes one unit to the right of the hive; SeeSaw always parks the
                // trunk, even when a pool is empty.
                SeeSawTrunk.transform.position = new Vector3(lastXPosition + 1, SeeSawTrunk.transform.position.y, SeeSawTrunk.transform.position.z);
                SeeSawTrunk.SetActive(true);
            }
            trunk.transform.position = new Vector3(-100, trunk.transform.position.y, trunk.transform.position.z);
            return;
        }
        else if (hazard.Action == (float)Actions.TNT) {
            GameObject TNT = PoolManager.getInstance().GetPooledTNT();
            if (TNT != null) {
                TNT.transform.position = new Vector3(lastXPosition, TNT.transform.position.y, TNT.transform.position.z);
                TNT.SetActive(true);
                trunk.transform.position = new Vector3(-100, trunk.transform.position.y, trunk.transform.position.z);
            }
            return;
        }
        else if (hazard.Action == (float)Actions.CoconutBunch) {
            GameObject CoconutBunch = PoolManager.getInstance().GetPooledCoconutBunch();
            if (CoconutBunch != null) {
                CoconutBunch.transform.position = new Vector3(lastXPosition, CoconutBunch.transform.position.y, CoconutBunch.transform.position.z);
                CoconutBunch.SetActive(true);
                trunk.transform.position = new Vector3(-100, 5.9f, trunk.transform.position.z);
            }
            return;
        }
        else if (hazard.Action == (float)Actions.RotatingTree) {
            GameObject Tree = PoolManager.getInstance().GetPooledRotatingTree();
            if (Tree != null) {
                Tree.transform.position = new Vector3(lastXPosition, hazard.y - 1, Tree.transform.position.z);
                // delay sets the spin and the size: 0 gives -40 at full size, 1 gives 40 at full
                // size, 2 gives -40 at half size, and 3 gives 40 at half size. Any other value
                // leaves amount as it was and uses full size.
                if (hazard.delay == 0||hazard.delay == 2) {
                    Tree.GetComponent<RotatingTree>().amount = -40;
                }
                if (hazard.delay == 1||hazard.delay == 3) {
                    Tree.GetComponent<RotatingTree>().amount = 40;
                }
                if (hazard.delay == 2 || hazard.delay == 3) {
                    Tree.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                }
                else {
                    Tree.transform.localScale = new Vector3(1f, 1f, 1);
                }
                Tree.SetActive(true);
            }
            trunk.transform.position = new Vector3(-100, trunk.transform.position.y, trunk.transform.position.z);
            return;
        }
        // Every action from here on uses this trunk at the current x and the entry's height.
        trunk.transform.position = new Vector3(lastXPosition, trunk.transform.position.y, trunk.transform.position.z);
        trunk.SetYPosition(hazard.y);
        if (hazard.Action == (float)Actions.TreeMove||hazard.Action == (float)Actions.MonkeyMove) {
            // Moving trunks have their height clamped to 1–5, so a random 7.2 from level 0 becomes
            // 5.
            float FixedPosition = Mathf.Clamp(hazard.y, 1, 5);
            trunk.SetYPosition(FixedPosition);
            trunk.StartMoving();
            if (hazard.Action == (float)Actions.MonkeyMove) {
                GameObject monkey = PoolManager.getInstance().GetPooledMonkey();
                if (monkey != null) {
                    trunk.AddMonkey(monkey, hazard.delay);
                }
            }
        }
        else if (hazard.Action == (float)Actions.Eagle) {
            GameObject Eagle = PoolManager.getInstance().GetPooledEagle();
            Eagle.SetActive(true);
            Eagle.GetComponent<Eagle>().Attack(hazard.x, hazard.delay);            
        }
        else if (hazard.Action == (float)Actions.FastMoveUp) {            
            trunk.SetYPosition(hazard.y);
            trunk.StartFastMove(true);
        }
        else if (hazard.Action == (float)Actions.FastMoveDown) {            
            trunk.SetYPosition(hazard.y);
            trunk.StartFastMove(false);
        }
        else if (hazard.Action == (float)Actions.Monkey) {
            GameObject monkey = PoolManager.getInstance().GetPooledMonkey();
            if (monkey != null) {
                trunk.AddMonkey(monkey, hazard.delay);
            }
        }
        else if (hazard.Action == (float)Actions.HideTop) {            
            trunk.HideTop();
        }
        else if (hazard.Action == (float)Actions.HideBottom) {            
            trunk.HideBottom();
        }
        else if (hazard.Action == (float)Actions.HoldBird) {            
            trunk.HoldBird(hazard.delay);
        }
        else if (hazard.Action == (float)Actions.Snake) {
            GameObject snake = PoolManager.getInstance().GetPooledSnake();
            if (snake != null) {
                trunk.AddSnake(snake, hazard.delay);
                // A snake suppresses the coin on this trunk only when one was taken from the pool;
                // hunters and cavemen below always suppress it.
                AllowedCoin = false;
            }
        }
        else if (hazard.Action == (float)Actions.FallingTrunk) {            
            // FallingTrunk is one shared object. It is made kinematic, set upright and placed 1.15
            // below the entry's height, and a later falling-trunk entry moves it again.
            FallingTrunk.gameObject.SetActive(true);
            FallingTrunk.rigidbody2D.isKinematic = true;
            FallingTrunk.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            FallingTrunk.transform.position = new Vector3(lastXPosition, hazard.y - 1.15f, trunk.transform.position.z);
            trunk.AddFallingTrunk(FallingTrunk, hazard.delay);
        }
        else if (hazard.Action == (float)Actions.MovingFallTrunk) {            
            float FixedPosition = Mathf.Clamp(hazard.y, 1, 5);
            trunk.SetYPosition(FixedPosition);
            FallingTrunk.gameObject.SetActive(true);
            FallingTrunk.rigidbody2D.isKinematic = true;
            FallingTrunk.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            FallingTrunk.transform.position = new Vector3(lastXPosition, FixedPosition - 1.15f, trunk.transform.position.z);
            trunk.AddFallingTrunk(FallingTrunk, hazard.delay);
            trunk.StartMoving();
        }
        else if (hazard.Action == (float)Actions.Jaguar) {
            GameObject jaguar = PoolManager.getInstance().GetPooledJaguar();
            if (jaguar != null) {
                trunk.AddJaguar(jaguar);
            }
            // Jaguar returns before the coin logic, so LastCoinPosition keeps the previous trunk's
            // spot.
            return;
        }
        else if (hazard.Action == (float)Actions.TrunkMoveAllDown) {
            trunk.MoveAllTheWay(hazard.delay, true);
        }
        else if (hazard.Action == (float)Actions.TrunkMoveAllUp) {
            trunk.MoveAllTheWay(hazard.delay, false);
        }
        else if (hazard.Action == (float)Actions.Hunter || hazard.Action == (float)Actions.HunterNoTrunk) {
            AllowedCoin = false;
            GameObject Hunter = PoolManager.getInstance().GetPooledHunter();
            if (Hunter != null) {
                // With delay 0 the hunter stands at -2.8 and the trunk's bottom is hidden.
                // Otherwise it stands at y - 2.2 (y 5 gives 2.8) and the top is hidden.
                // HunterNoTrunk hides both halves.
                float YAdjust = -2.8f;
                if (hazard.delay != 0) {
                    YAdjust = hazard.y - 2.2f;
                }
                Hunter.transform.position = new Vector3(lastXPosition, YAdjust, 0);
                Hunter.gameObject.SetActive(true);
                if (hazard.delay == 0) {
                    trunk.HideBottom();
                }
                else {
                    trunk.HideTop();
                }
                if (hazard.Action == (float)Actions.HunterNoTrunk) {
                    trunk.HideTop();
                    trunk.HideBottom();
                }
            }
        }
        else if (hazard.Action == (float)Actions.Caveman || hazard.Action == (float)Actions.CavemanBehind) {
            AllowedCoin = false;
            GameObject caveman = PoolManager.getInstance().GetPooledCaveman();
            if (caveman != null) {

                // A front caveman with delay 0 stands at -1.9 and hides the trunk's bottom; any
                // other delay puts him at y - 1.3. CavemanBehind starts 25 units back, mirrored
                // through an x scale of -1, and always hides the bottom. Both hide the top.
                if (hazard.Action == (float)Actions.Caveman) {
                    caveman.transform.localScale = new Vector3(1, 1, 1);
                    float YAdjust = -1.9f;
                    if (hazard.delay == 0) {
                        trunk.HideBottom();
                    }
                    else {
                        YAdjust = hazard.y - 1.3f;
                    }
                    caveman.transform.position = new Vector3(lastXPosition, YAdjust, 0);
                }
                else {
                    caveman.transform.position = new Vector3(lastXPosition - 25, -1.9f, 0);
                    caveman.transform.localScale = new Vector3(-1, 1, 1);
                    trunk.HideBottom();
                }
                caveman.gameObject.SetActive(true);
                trunk.HideTop();
            }
        }
        // A gap of more than 2.5 from the previous coin spot gets coins. If the heights differ by
        // more than 4, one coin goes at 60% of the height difference; a gap up to 3.5 gets one
        // coin at a random 40–60%; wider gaps get two. For example, current (10,3) and previous
        // (6,5) give coins at (8.6, 4.4) and (7.4, 3.6).
        Vector3 CoinPosition = trunk.GetCoinPosition();
        if (LastCoinPosition.x > 0) {
            if (CoinPosition.x - LastCoinPosition.x > 2.5f) {
                if ((Mathf.Abs(LastCoinPosition.y - CoinPosition.y) > 4)) {
                    AddCoin(new Vector2(Mathf.Lerp(CoinPosition.x, LastCoinPosition.x, 0.35f), Mathf.Lerp(CoinPosition.y, LastCoinPosition.y, 0.6f)));
                }
                else if (CoinPosition.x - LastCoinPosition.x <= 3.5f) {
                    AddCoin(new Vector2(Mathf.Lerp(CoinPosition.x, LastCoinPosition.x, 0.35f), Mathf.Lerp(CoinPosition.y, LastCoinPosition.y, Random.Range(0.4f,0.6f))));
                }
                else {
                    AddCoin(new Vector2(Mathf.Lerp(CoinPosition.x, LastCoinPosition.x, 0.35f), Mathf.Lerp(CoinPosition.y, LastCoinPosition.y, 0.7f)));
                    AddCoin(new Vector2(Mathf.Lerp(CoinPosition.x, LastCoinPosition.x, 0.65f), Mathf.Lerp(CoinPosition.y, LastCoinPosition.y, 0.3f)));
                }
            }
        }
        LastCoinPosition = CoinPosition;
        // The z of the returned position works as a flag here: only a z of 1 puts a coin on the
        // trunk spot itself.
        if (LastCoinPosition.z == 1 && AllowedCoin == true) {
            AddCoin(LastCoinPosition);
        }
    }
    float lastXPosition;
    /// <summary>
    /// Returns the first trunk, in array order, that reports being off screen, and stops its
    /// movement even when the caller is only checking. It returns null when every trunk is still
    /// visible.
    /// </summary>
    private Trunk GetNextFreeTrunk() {
        for (int i = 0; i < trunks.Length; i++) {
            if (trunks[i].IsOffScreen() == true) {
                trunks[i].StopMoving();
                return trunks[i];
            }
        }
        return null;
    }

    public static Hazard getInstance() {
        return instance;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The training ground, the offline counterpart of OnlineGameController. It makes the player's
/// worm, keeps the world stocked with food stars (in the foodManager grid) and fireflies, moves
/// them each frame, and kills a worm that leaves the world. Eating is done by EatFoodStandalone
/// on the worm.
/// </summary>
public class StandaloneGameController : MonoBehaviour, GameEventInterface
{
    const int maxStars = 3000;
    /// <summary>
    /// A grid cell holding this much food hp gets no more stars.
    /// </summary>
    const int cellEnergy = 10;
    const int fireflyCount = 5;

    private GameController gameController;
    private Worm worm;
    private List<Firefly> fireflies = new List<Firefly>();
    private uint nextId = 1;

    void Awake()
    {
        gameController = GetComponent<GameController>();
    }

    void Start()
    {
        gameController.worldWidth = ConfigManager.worldWidthNormal;
        gameController.worldHeight = ConfigManager.worldHeightNormal;
        gameController.mapBegainTime = Helps.GetUnifiedTime();

        foodManager.Clear();
        FillFood();
        for (int i = 0; i < fireflyCount; i++)
        {
            GeneratefireFly();
        }
        gameController.SetInterval(1, FillFood);
    }

    /// <summary>
    /// Makes the player's worm from the worm chosen in ChooseWorm (ConfigManager.myWorm) and hands
    /// it to GameController, which starts the match. A previous worm is taken away first.
    /// </summary>
    public void NewWorm()
    {
        if (worm != null)
        {
            gameController.FarAgent(worm);
        }
        MyWorm myWorm = ConfigManager.myWorm.Value;
        float x = Random.Range(gameController.worldWidth * 0.2f, gameController.worldWidth * 0.8f);
        float y = Random.Range(gameController.worldHeight * 0.2f, gameController.worldHeight * 0.8f);

        Worm old = worm;
        worm = new Worm(false);
        if (old != null)
        {
            worm.death = old.death;
            worm.kill = old.kill;
        }
        worm.Id = (uint)myWorm.id;
        worm.name = ConfigManager.nickname;
        worm.star_level = myWorm.star_level;
        worm.isCharacte = true;
        worm.canControl = true;
        worm.bornTime = Time.time;
        worm.body.Add(new float[] { x, y });
        worm.PushWayPoint(x, y, Helps.GetUnifiedTime());
        worm.Hp = (uint)myWorm.hp;
        worm.SetWormTypeId((byte)myWorm.wormtype_id);
        if (myWorm.skin_id > 0)
        {
            worm.SetSkinId(myWorm.skin_id);
        }
        worm.D = worm.targetD = Random.Range(0, 2 * Mathf.PI);

        gameController.NearAgent(worm);
        if (worm.GameObject.GetComponent<EatFoodStandalone>() == null)
        {
            worm.GameObject.AddComponent<EatFoodStandalone>();
        }
        gameController.SetCharacter(worm);
    }

    /// <summary>
    /// A new firefly somewhere in the inner 80% of the world; it is replaced when eaten.
    /// </summary>
    public void GeneratefireFly()
    {
        Firefly firefly = new Firefly();
        firefly.Id = nextId++;
        firefly.X = Random.Range(gameController.worldWidth * 0.1f, gameController.worldWidth * 0.9f);
        firefly.Y = Random.Range(gameController.worldHeight * 0.1f, gameController.worldHeight * 0.9f);
        firefly.D = Random.Range(0, 2 * Mathf.PI);
        firefly.Hp = 20;
        firefly.NodeWidth = 30;
        fireflies.Add(firefly);
        gameController.NearAgent(firefly);
    }

    /// <summary>
    /// Tops the food up to maxStars, at random places whose cell is not yet full.
    /// </summary>
    void FillFood()
    {
        int count = 0;
        foreach (List<Star> stars in foodManager.Grids.Values)
        {
            count += stars.Count;
        }
        for (int tries = 0; count < maxStars && tries < 2 * maxStars; tries++)
        {
            float x = Random.Range(0f, gameController.worldWidth);
            float y = Random.Range(0f, gameController.worldHeight);
            int energy;
            if (foodManager.energyGrid.TryGetValue(foodManager.GetKey(x, y), out energy) && energy >= cellEnergy)
            {
                continue;
            }
            Star star = new Star();
            star.Id = nextId++;
            star.X = x;
            star.Y = y;
            star.Hp = (uint)Random.Range(1, 6);
            star.ColorN = (byte)Random.Range(0, 12);
            star.StandaloneOnEaten += StarEaten;
            foodManager.Add(star);
            gameController.NearAgent(star);
            count++;
        }
    }

    private void StarEaten(Worm eater, Star star)
    {
        eater.Hp += star.Hp;
        gameController.FarAgent(star);
    }

    void Update()
    {
        int ms = (int)(Time.deltaTime * 1000);

        // A copy, as a death hands the worm to FarAgent, which changes the dictionary.
        foreach (Worm one in new List<Worm>(ObjectManager<Worm>.dict.Values))
        {
            if (!one.Alive)
            {
                continue;
            }
            one.Move(ms);
            if (one.X < 0 || one.Y < 0 || one.X > gameController.worldWidth || one.Y > gameController.worldHeight)
            {
                Die(one);
            }
        }

        for (int i = fireflies.Count - 1; i >= 0; i--)
        {
            Firefly firefly = fireflies[i];
            if (!firefly.Alive)
            {
                fireflies.RemoveAt(i);
                gameController.FarAgent(firefly);
                continue;
            }
            firefly.Rotation(firefly.NeedTurnAngle());
            firefly.Move(ms);
        }
    }

    private void Die(Worm one)
    {
        if (one.rushing)
        {
            one.rushing = false;
            one.OnRushEnd();
        }
        one.SkillManager.AllBuffExpire();
        one.OnDie();
        if (one.isCharacte)
        {
            one.death += 1;
            gameController.GameOver();
        }
    }

    public void Restart()
    {
        NewWorm();
    }

    public void Rushing(bool isRushing)
    {
        if (worm.Alive && worm.rushing != isRushing)
        {
            worm.rushing = isRushing;
            if (isRushing)
            {
                worm.OnRushBegin();
            }
            else
            {
                worm.OnRushEnd();
            }
        }
    }

    public void StickDrag(float d)
    {
        if (worm != null && worm.canControl)
        {
            worm.targetD = d;
        }
    }

    /// <summary>
    /// Skills are not used in the training ground (GameController refuses them).
    /// </summary>
    public void UseItem(byte itemtypeId)
    {
    }
}

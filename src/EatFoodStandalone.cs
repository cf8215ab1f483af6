/*
 * Eats stars and fireflies for one worm in the standalone game, once per frame. Awake links the
 * scene's StandaloneGameController, and Start and Update fetch the worm's logic object from its
 * WormController. Update then tests stars found through foodManager's spatial grid, and every
 * living firefly, against the worm's position. Each hit raises the worm's eat event and calls the
 * food's eaten method; a firefly also adds its hp to the worm and asks the controller for a new
 * firefly.
 */
using UnityEngine;

public class EatFoodStandalone : MonoBehaviour {

    Worm worm;
	// Use this for initialization
	void Awake () {
        // If MainController is missing, Find returns null and GetComponent throws; the catch then
        // removes this component.
        try
        {
            gamecontroller = GameObject.Find("MainController").GetComponent<StandaloneGameController>();
        }
        catch(System.Exception)
        {
            Destroy(gameObject.GetComponent<EatFoodStandalone>());
        }
	}

    StandaloneGameController gamecontroller;
    void Start()
    {
        worm = transform.GetComponent<WormController>().GetLogicObject();
    }
	
	// Update is called once per frame
	void Update () {
        // Retries the lookup while Start's result is still null.
        if(worm == null)
        {
            worm = transform.GetComponent<WormController>().GetLogicObject();
        }
        if (!worm.Alive)
        {
            return;
        }

        // Example: rMagnet 1.5 and NodeWidth 10 query the cells within 15 of the head. magnetWidth
        // is the same product, so a star of NodeWidth 4 at distance 18 is eaten, since 18 ≤ 15 +
        // 4.
        int[] keys = foodManager.GetOverGridKeys(worm.X, worm.Y, worm.rMagnet * worm.NodeWidth);
        float tempNodeWidth = worm.magnetWidth;
        for (int index = 0, loopTo = keys.Length; index < loopTo; index++)
        {
            int key = keys[index];
            if (foodManager.Grids.ContainsKey(key))
            {
                System.Collections.Generic.List<Star> List = foodManager.Grids[key];
                Star wormNode;
                for (int i = 0; i < List.Count; i++)
                {
                    wormNode = List[i];
                    float distance = Vector2.Distance(new Vector2(worm.X, worm.Y), new Vector2(wormNode.X, wormNode.Y));
                    if (distance <= tempNodeWidth + wormNode.NodeWidth)
                    {
                        worm.Eate(ObjectType.star);
                        wormNode.StandaloneEaten(worm);
                    }
                }
            }
        }

        // Works on a copy of the values, so changes that Eaten or GeneratefireFly make to the
        // dictionary do not touch the list being walked.
        System.Collections.Generic.List<Firefly> temp = new System.Collections.Generic.List<Firefly>(ObjectManager<Firefly>.dict.Values);
        for (int index = 0; index < temp.Count; index++)
        {
            Firefly food = temp[index];
            if (food.Alive)
            {
                Vector2 point = new Vector2(food.X, food.Y);
                float distance = Vector2.Distance(new Vector2(worm.X, worm.Y), point);
                // Fireflies use the plain NodeWidth, so the magnet does not widen their reach.
                if (distance <= worm.NodeWidth + food.NodeWidth)
                {
                    //判断是否吃到萤火虫
                    worm.Eate(ObjectType.firefly);
                    // The sum is cast back to uint; setting Hp reshapes the worm's body to its new
                    // node count.
                    worm.Hp = (uint)(worm.Hp + food.Hp);
                    food.Eaten(worm);
                    gamecontroller.GeneratefireFly();
                }
            }
        }
    }
}

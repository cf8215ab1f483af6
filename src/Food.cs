/*
 * Spawns single food objects from PrefabsManager's prefab list, and offers helpers for delayed
 * removal and a jittered position. RandomFood picks one of the first fifteen prefabs and places
 * it. It then writes hp and position into the object's FoodModel, scales it, and sizes its
 * CircleCollider2D to match.
 */
using UnityEngine;

public class Food : MonoBehaviour {

    public int minFoodNums = 500;
    public int maxFoodNums = 10000;
    public int foodNums;
    public int foodPH;
    public float foodX;
    public float foodY;
    public float foodScale;

    private System.Collections.Generic.List<GameObject> foodList;
    private GameObject prefabsManager;
    private float foodRadius;

    //生成食物
    public void RandomFood(int ph,float x,float y)
    {
		Food getFoodList = new Food ();
		getFoodList.prefabsManager = GameObject.Find ("PrefabsManager");
		PrefabsManager prefabsManagerScript = getFoodList.prefabsManager.GetComponent<PrefabsManager>();
		float foodRadiusTemp = prefabsManagerScript.foodList[0].GetComponent<RectTransform>().rect.width;
		foodRadius = foodRadiusTemp/2;
        // ph 0 ignores the given position and uses a random whole-number spot from 0 to 99 on each
        // axis, with a scale up to 3. Any other ph keeps the position and uses a scale of 0.2 to
        // 0.5.
        if(ph == 0)
        {
            x = UnityEngine.Random.Range(0, 100);
            y = UnityEngine.Random.Range(0, 100);
            foodScale = UnityEngine.Random.Range(0f, 3f);
        }
        else
        {
            float bodys = ph / 5;
            foodScale = UnityEngine.Random.Range(0.2f, 0.5f);
        }
        foodPH = ph;
        foodX = x;
        foodY = y;

        Vector3 pos = new Vector3(x, y, 0);
		// Integer Random.Range excludes its upper bound, so the index runs from 0 to 14.
		GameObject go = prefabsManagerScript.foodList[UnityEngine.Random.Range(0,15)];
        GameObject foodObject = Instantiate(go, pos, Quaternion.identity) as GameObject;
        var foodModels = foodObject.GetComponent<FoodModel>();
        foodModels.hp = foodPH;
        foodModels.x = foodX;
        foodModels.y = foodY;
        foodObject.GetComponent<Transform>().localScale = new Vector3(foodScale,foodScale,1);

        // The collider radius is half the sprite's rendered width times its x scale.
        foodObject.GetComponent<CircleCollider2D>().radius = foodObject.GetComponent<SpriteRenderer>().bounds.size.x/2 * foodObject.transform.localScale.x;
		foodObject.GetComponent<Animation>().transform.position = foodObject.transform.position;
    }
    //食物摆动动画
    private Vector3 FoodShake()
    {
        Animation foodAnimation = new Animation();
        // A random point within half a unit of the stored food position on each axis.
        float foodShakeX = UnityEngine.Random.Range(foodX - 0.5f, foodX + 0.5f);
        float foodShakeY = UnityEngine.Random.Range(foodY - 0.5f, foodY + 0.5f);
        Vector3 foodShakePosition = new Vector3(foodShakeX,foodShakeY, 0);
        return foodShakePosition;
    }

    public void DestroyFood(GameObject food)
    {
        // Removal waits one second.
        Destroy(food, 1);
    }

    public void MoveFood(Vector2 v2,GameObject foodObject)
    {
    }
}

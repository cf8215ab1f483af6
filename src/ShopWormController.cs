/*
 * Keeps one preview worm in the shop and drives both it and the camera. GenerateShopWorm reuses a
 * worm or builds one through GenerateWorm, registers it with ObjectManager<Worm> and WormManager,
 * and makes it CameraWorm. Update moves CameraWorm while ShopPanel allows it, steering it along a
 * wave. LateUpdate tweens the main camera after it.
 */
using DG.Tweening;
using UnityEngine;

public class ShopWormController : MonoBehaviour {
    public float a = 1.0f;

    int intervalT = 0;

    public Worm CameraWorm = null;
    
    WormManager wormManager;

    void Awake()
    {
        wormManager = GameObject.Find("WormLayer").transform.FindChild("WormManager").GetComponent<WormManager>();
    }

	// Use this for initialization
	void Start () {
	
	}

    float counter = 0.0f;

	// Update is called once per frame
	void Update () {
        counter += 0.05f;
        // This frame's milliseconds scaled by a; for example, 16.7 ms at a = 2 gives 33.
        intervalT = (int)(Time.deltaTime * 1000 * a);
        // Looked up through the scene hierarchy on every frame, so the panel's flag at that moment
        // decides the move.
        bool canMove = GameObject.Find("MainCanvas").transform.FindChild("ShopPanel").GetComponent<ShopPanel>().canMoveWorm;      
        if(canMove && CameraWorm != null)
        {
            CameraWorm.Move(intervalT);
            // D is set after Move, so it replaces Move's turn toward targetD. With a = 1, the
            // heading swings as atan(cos(counter) × NodeWidth / 50). At NodeWidth 50 that is
            // between -45 and 45 degrees, and with counter rising 0.05 per frame, one cycle takes
            // about 126 frames. Any other a keeps the worm heading along +x.
            if (a != 1.0f)
                CameraWorm.D = 0.0f;
            else
                CameraWorm.D = Mathf.Atan(Mathf.Cos(counter) * CameraWorm.NodeWidth / 50f);
        }
	}

    void LateUpdate()
    {
        if (CameraWorm != null)
        {
            // Each frame starts a one-second tween toward the worm's current position at z -10, so
            // the camera trails the worm.
            DOTween.To(() => Camera.main.transform.position, r => Camera.main.transform.position = r, new Vector3(CameraWorm.X, CameraWorm.Y, -10f), 1f);
        }
    }

    public void GenerateShopWorm(int level, int id, Wormtype type)
    {
        // -1 is replaced by a level of 10.
        if (level == -1)
        {
            level = 10;
        }

        //如果没有被对象池标记，就确保只有一条虫子
        if (ObjectManager<Worm>.dict.Count != 0)
        {
            // Walks a copy of the values, so deleting from dict does not disturb the loop. Worms
            // of another type are removed. The first worm of the requested type is reused with its
            // hp set to level, and the method returns, leaving any later entries alone.
            System.Collections.Generic.List<Worm> list =
                new System.Collections.Generic.List<Worm>(ObjectManager<Worm>.dict.Values);
            for (int i = 0; i < list.Count; i++)
            {
                if(list[i].GetWormTypeId() != type.id)
                {
                    wormManager.FarGameObject(list[i]);
                    ObjectManager<Worm>.Delete(list[i].Id);
                }
                else
                {
                    list[i].Hp = (uint)level;
                    CameraWorm = list[i];
                    return;
                }
            }
        }

        Worm wormObject = GenerateWorm(level, id, type);
        wormManager.NearGameObject(wormObject);
        ObjectManager<Worm>.Push(wormObject);
    }

    public void GenerateShopWorm(int level, int id, Wormtype type, int skinId)
    {
        if (level == -1)
        {
            level = 10;
        }

        //如果没有被对象池标记，就确保只有一条虫子
        if (ObjectManager<Worm>.dict.Count != 0)
        {
            // This overload removes every existing worm and always builds a new one, so the given
            // skin is applied to a fresh worm.
            System.Collections.Generic.List<Worm> list =
                new System.Collections.Generic.List<Worm>(ObjectManager<Worm>.dict.Values);
            for (int i = 0; i < list.Count; i++)
            {
                wormManager.FarGameObject(list[i]);
                ObjectManager<Worm>.Delete(list[i].Id);
            }
        }

        Worm wormObject = GenerateWorm(level, id, type);
        // Runs after GenerateWorm, so it replaces the default skin that SetWormTypeId picked for
        // the type.
        wormObject.SetSkinId(skinId);
        wormManager.NearGameObject(wormObject);
        ObjectManager<Worm>.Push(wormObject);
    }

    private Worm GenerateWorm(int level, int id, Wormtype type)
    {
        // Not server-driven, so Move drives it and its vision is computed locally.
        Worm LogicEntity = new Worm(false);

        float x = Camera.main.transform.position.x;
        float y = Camera.main.transform.position.y;
        int wormInitLength = type.id;
        int wormPlusLayerCount = level;
        // The first body point and the first waypoint both sit at the camera's centre, and that
        // first waypoint also places the head.
        LogicEntity.body.Add(new float[] { x, y });
        LogicEntity.PushWayPoint(x, y, (long)(Time.time * 1000));
        // Setting Hp reshapes the body before the type is set; SetWormTypeId then applies the
        // type's ratios and reshapes again.
        LogicEntity.Hp = (uint)(wormPlusLayerCount);
        LogicEntity.SetWormTypeId((byte)wormInitLength);
        LogicEntity.Alive = true;
        LogicEntity.Id = (uint)id;
        CameraWorm = LogicEntity;
        return LogicEntity;
    }

    private void OnDestroy()
    {
        //如果是更改窗口大小或者Android返回主界面就把所有的worm都释放掉
        ObjectManager.Clear();
    }
}

/*
 * Builds the square play field at startup: a border of prefab pieces around a world from -200 to
 * 200 on each axis, 160 food items scattered over it through Food.RandomFood, and a grid of
 * background tiles. InitMap does all three in that order. It also finds the OwnSnakeManager, whose
 * snake head OnGUI reads on each GUI pass to draw a marker on a minimap texture.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

    private int rows;
    private int cols;
    public GameObject border_left;
    public GameObject border_right;
    public GameObject border_top_bottom;
    public GameObject background;
    private float xLength;
    private Transform mapHodler;
    private Transform backgroundHolder;
    public int cellNums = 4;
    private float maxX;
    private float maxY;
    private float minX;
    private float minY;
    public Texture map;
    public Texture map_cube;
    private OwnSnakeManager snakeManager;
    private Food foodModle;
    private float foodRadius;

    void Start()
    {
        InitMap();    
    }
    //生成整张地图并生成食物
    public void InitMap()
    {
        mapHodler = new GameObject("map").transform;
        backgroundHolder = new GameObject("background").transform;
        snakeManager = GameObject.Find("OwnSnakeManager").GetComponent<OwnSnakeManager>();
        foodModle = new Food();
        // Half the field's side; the bounds below become ±200, and the minimap scale depends on
        // it.
        xLength = 200f;
        maxX = xLength;
        maxY = maxX;
        minX = -maxX;
        minY = minX;

        var colWidth = border_top_bottom.GetComponent<RectTransform>().rect.width;
        var backWidth = background.GetComponent<RectTransform>().rect.width;
        var backHeight = background.GetComponent<RectTransform>().rect.height;
        // Border pieces per half side; for example, a piece width of 10 gives cols = 40.
        cols = (int)(xLength / colWidth * 2);
        rows = cols;

        int cols2 = (int)Mathf.Ceil(maxX / backWidth / 2);
        int rows2 = (int)Mathf.Ceil(maxX / backHeight / 2);

        float tempBorderLeftWidth = 2.5f;
        float tempBorderUpWidth = 10;

        // With cols 40, the j == 20 pass puts top and bottom pieces at y = ±200, every 2.5 units
        // from x = -200 to 197.5. The i == 20 pass places left and right pieces at x = ±200 the
        // same way along y. All other passes place nothing.
        for (int i = 0; i < rows * 2; i++)
        {
            //generate maxX and minX boder.
            for (int j = 0; j < cols * 2; j++)
            {
                if (j == cols / 2)
                {
                    MakeBorder(i * tempBorderLeftWidth, j * tempBorderUpWidth, border_top_bottom);
                    MakeBorder(-(i + 1) * tempBorderLeftWidth, j * tempBorderUpWidth, border_top_bottom);
                    MakeBorder(i * tempBorderLeftWidth, -j * tempBorderUpWidth, border_top_bottom);
                    MakeBorder(-(i + 1) * tempBorderLeftWidth, -j * tempBorderUpWidth, border_top_bottom);
                }
                if (i == cols / 2)
                {
                    MakeBorder(i * tempBorderUpWidth, j * tempBorderLeftWidth, border_right);
                    MakeBorder(-i * tempBorderUpWidth, j * tempBorderLeftWidth, border_left);

                    MakeBorder(i * tempBorderUpWidth, -(j + 1) * tempBorderLeftWidth, border_right);
                    MakeBorder(-i * tempBorderUpWidth, -(j + 1) * tempBorderLeftWidth, border_left);
                }
            }
            
        }
        
        InitFood();

        for (int i = 0; i < cols2; i++)
        {
            for (int j = 0; j < rows2; j++)
            {
                // Tiles sit two tile widths apart in all four quadrants; for example, backWidth 50
                // gives cols2 = 2 and columns at x = 0, 100, -100 and -200.
                MakeBackground(i * backWidth * 2, j * backHeight * 2);
                MakeBackground(-(i + 1) * backWidth * 2, j * backHeight * 2);

                MakeBackground(i * backWidth * 2, -(j + 1) * backHeight * 2);
                MakeBackground(-(i + 1) * backWidth * 2, -(j + 1) * backHeight * 2);

            }
        }

    }

    /// <summary>
    /// 生成x，y坐标的地图边界预制体
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    private void MakeBorder(float x, float y, GameObject border)
    {
        // Parenting under the holder groups every border piece under one scene object.
        GameObject borderHolder = Instantiate(border, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
        borderHolder.transform.SetParent(mapHodler);
    }

    private void MakeBackground(float x, float y)
    {
        GameObject backgrounds = Instantiate(background, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
        backgrounds.transform.SetParent(backgroundHolder);

    }

    //生成食物
    public void InitFood()
    {
        int foodNums = 10;
        // The cast binds before the division: (int)197 / 2 = 98 by integer division. So each
        // quadrant is split into four 98-unit cells reaching 196 from the centre.
        int _length = (int)(maxX - 3) / 2;
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                // Each pass fills one cell, mirrored into the four quadrants, with 10 items each.
                // The four passes give 16 cells and 160 items.
                RandomFood(i * _length, j * _length, (i + 1) * _length, (j + 1) * _length, foodNums);
                RandomFood(-(i * _length), j * _length, -((i + 1) * _length), (j + 1) * _length, foodNums);
                RandomFood(-(i * _length), -(j * _length), -((i + 1) * _length), -(j + 1) * _length, foodNums);
                RandomFood(i * _length, -(j * _length), (i + 1) * _length, -(j + 1) * _length, foodNums);
            }
        }
    }

    //生成食物
    private void RandomFood(int minx, int miny, int maxx, int maxy, int foodNums)
    {
        for (int i = 0; i < foodNums; i++)
        {
            int x = UnityEngine.Random.Range(minx, maxx);
            int y = UnityEngine.Random.Range(miny, maxy);
            // ph 3 takes Food's non-zero branch, which keeps this position and uses a scale of 0.2
            // to 0.5.
            foodModle.RandomFood(3,x,y);
        }
    }

    private void OnGUI()
    {
        // The minimap is drawn at (10, 50), and the marker below is offset by the same amount.
        GUI.DrawTexture(new Rect(10, 50, map.width, map.height), map);
        float x = 0f;
        float y = 0f;
        float mainSnakeX = snakeManager.snake.HeaderPosition.x;
        float mainSnakeY = snakeManager.snake.HeaderPosition.y;
        // Maps world position onto the minimap: the centre is the world origin and each world unit
        // is map.width / 400 pixels.
        if (mainSnakeX < 0 && mainSnakeY < 0)
        {
            // Every branch works out to x = w/2 + kX and y = h/2 - kY, with k the map size over
            // 400. So a zero coordinate, which lands in the last branch, gets the same result. y
            // is flipped because GUI y grows downward. Example: a 200-pixel map and a head at
            // (-100, 50) give k = 0.5, x = 50 and y = 75.
            x = map.width / 2 - map.width / (xLength * 2) * -mainSnakeX;
            y = (map.height / (xLength * 2)) * -mainSnakeY + map.height / 2;
        }
        else if (mainSnakeX < 0 && mainSnakeY > 0)
        {
            x = map.width / 2 - map.width / (xLength * 2) * -mainSnakeX;
            y = map.height / 2 - (map.height / (xLength * 2)) * mainSnakeY;
        }
        else if (mainSnakeX > 0 && mainSnakeY < 0)
        {
            x = (map.width / (xLength * 2)) * mainSnakeX + map.width / 2;
            y = (map.height / (xLength * 2)) * -mainSnakeY + map.height / 2;
        }
        else
        {
            x = map.width / (xLength * 2) * mainSnakeX + map.width / 2;
            y = map.height / 2 - map.height / (xLength * 2) * mainSnakeY;
        }

        GUI.DrawTexture(new Rect(x + 10, y + 50, map_cube.width, map_cube.height), map_cube);
    }

    private void CheckPosition()
    {
        SnakeModel snake = new SnakeModel();
        Vector3 target = snake.HeaderPosition;
    }
}

/*
 * A food pellet on the map. Setting Hp also sets NodeWidth to 5 × hp^0.4. Fill copies only
 * non-zero fields from a RecvStar, so a zero leaves the current value. Each of the three eat
 * methods marks the star dead and raises events; StandaloneEaten also removes it from
 * foodManager's grid bucket and energy total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Star : BaseObject
{
    private uint hp;
    public event Action<BaseObject> OnEaten;
    public event Action<Worm, Star> StandaloneOnEaten;
    public event Action<Worm, Star> FarmOnEaten;
    public byte ColorN { get; set; }

    public override uint Hp
    {
        get { return hp; }
        set
        {
            hp = value;
            
            // For example, hp 32 gives 32^0.4 = 2 and a width of 10, while hp 1 gives 5.
            NodeWidth = (float)Math.Pow(value, 0.4f) * 5;
        }
    }

    public void Fill(RecvStar starData)
    {
        if (starData.id != 0) this.Id = starData.id;
        if (starData.x != 0) this.X = starData.x;
        if (starData.y != 0) this.Y = starData.y;
        if (starData.hp != 0) this.Hp = (uint)starData.hp;
        if (starData.colorN != 0) ColorN = starData.colorN;
    }

    //被Worm吃掉
    public void Eaten(BaseObject unit)
    {
        Alive = false;
        if (OnEaten != null) OnEaten(unit);
    }

    public void StandaloneEaten(Worm worm)
    {
        int xGridNum = (int)(X / foodManager.gridSize);
        int yGridNum = (int)(Y / foodManager.gridSize);

        // The grid key is xCell × 100 + yCell, so cell (3, 7) maps to 307; this assumes fewer than
        // 100 cells along y.
        int number = xGridNum * 100 + yGridNum;

        foodManager.Grids[number].Remove(this);
        // The star's hp is subtracted from that cell's energy, keeping the total in step with the
        // stars left in the bucket.
        foodManager.energyGrid[number] -= (int)this.hp;

        Alive = false;
        if (StandaloneOnEaten != null)
        {
            StandaloneOnEaten(worm, this);
            OnEaten(worm);
        }
    }

    public void FarmEaten(Worm worm)
    {
        Alive = false;
        if (FarmOnEaten != null)
        {
            FarmOnEaten(worm, this);
            
            OnEaten(worm);
        }
    }
}

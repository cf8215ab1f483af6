/*
 * Gives colliders a common axis-aligned bounding rectangle: a box uses its size around center, and
 * a circle uses the square that encloses it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SimpleFrame.Utility;

namespace SimpleFrame.Physics
{
    public class BoxCollider : Collider
    {
        public Vector2 size = new Vector2();
        public BoxCollider(System.Object gameObject) : base(gameObject){
            
        }

        public override Rect GetRect()
        {
            // The min corner is center minus half the size: center (5,5) with size (4,2) gives x
            // 3, y 4, width 4, height 2.
            return new Rect(center - size / 2, size);
        }
    }

    public class CircleCollider : Collider
    {
        public float radius;
        public CircleCollider(System.Object gameObject) : base(gameObject){

        }

        public override Rect GetRect()
        {
            // Radius 1 at (0,0) gives the square from (-1,-1) with side 2.
            return new Rect(center.x - radius, center.y - radius, radius * 2, radius * 2);
        }
    }

    public abstract class Collider
    {
        public abstract Rect GetRect();

        public object gameObject;
        public bool isPoint;
        public Vector2 center;
        public HashSet<int> inIndexNos = new HashSet<int>();
        public List<CollisionDesc> collisionDescList = new List<CollisionDesc>();
        public string tag;
        public Action<Collider> refreshParamCallback;

        public Collider(System.Object gameObject){
            this.gameObject = gameObject;
        }

        /// <summary>
        /// Lets a collider stand in a condition, as in if (c), meaning it is not null.
        /// </summary>
        public static implicit operator bool(Collider exists){
            return exists != null;
        }
    }
}

/*
 * Looks units up across the per-type stores and empties those stores. GetUnit tries worms first
 * and then buildings, so a worm wins when both share an id. Clear gives each of the six stores a
 * fresh empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

static class ObjectManager
{
    public static IBaseSkillObject GetUnit(uint unitId)
    {
        IBaseSkillObject result = null;

        if (result == null)
        {
            result = ObjectManager<Worm>.Get(unitId);
        }

        if (result == null)
        {
            result = ObjectManager<Building>.Get(unitId);
        }

        return result;
    }

    public static void Clear()
    {
        ObjectManager<Worm>.dict =new Dictionary<uint, Worm>();
        ObjectManager<Star>.dict = new Dictionary<uint, Star>();
        ObjectManager<Field>.dict = new Dictionary<uint, Field>();
        ObjectManager<Building>.dict = new Dictionary<uint, Building>();
        ObjectManager<Firefly>.dict = new Dictionary<uint, Firefly>();
        ObjectManager<Flyer>.dict = new Dictionary<uint, Flyer>();
    }
}

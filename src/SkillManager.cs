/*
 * Tracks a unit's active buffs, stat modifiers and items. BuffEffect applies buffs, and CheckBuff
 * updates or expires them on each call. BuffExpire removes a buff at once or defers it to
 * RealEndTime. Modifiers are kept in one list per ValueName; GetR multiplies the owner's base
 * value by all of them.
 */
using System;
using System.Collections.Generic;


public class SkillManager
{
    private IBaseSkillObject owner;
    public List<Buff> usingBuffs = new List<Buff>();
	private List<List<ValueChange>> valueChanges;
	public List<Item> usingItems = new List<Item>();

	public SkillManager(IBaseSkillObject owner)
    {
        this.owner = owner;
		// There is one list per ValueName member, indexed by the enum's integer value, so members
		// must be numbered from 0 without gaps.
		int enumCount = Enum.GetValues (typeof(ValueName)).Length;
		valueChanges = new List<List<ValueChange>> ();
		for (int i = 0; i < enumCount; i++) {
			valueChanges.Add(new List<ValueChange>());
		}

    }

    public bool HasBuff<T>() where T : Buff
    {
        for (int i = 0, l = usingBuffs.Count; i < l; ++i)
        {
            if (usingBuffs[i] is T) { return true; }
        }
        return false;
    }

    public Buff GetBuff(uint buffId)
    {
        return usingBuffs.Find(b => b.id == buffId);
    }

    #region - effect
    public void CheckBuff()
    {
        // Walks backwards so BuffExpire's RemoveAt does not skip a buff. A buff with RealEndTime
        // set expires once that time passes; the others get Update.
        for (int i = usingBuffs.Count - 1; i >= 0; --i)
        {
            var buff = usingBuffs[i];
            if (buff.RealEndTime != 0 && buff.RealEndTime < Helps.GetUnifiedTime())
            {
                BuffExpire(buff.id);
            }
            else
            {
                buff.Update();
            }
        }
    }

    public void AllBuffExpire()
    {
        for(int i = usingBuffs.Count - 1; i >=0; --i)
        {
            var buff = usingBuffs[i];
            buff.Expire();
        }
        // The list is replaced rather than cleared, so code holding the old reference still sees
        // the expired buffs.
        usingBuffs = new List<Buff>();
    }

    public void BuffEffect(Buff buff)
    {
        buff.Effect();
        usingBuffs.Add(buff);
    }

    public void BuffExpire(uint buffId, long realEndTime=0)
    {
        for (int i = 0, l = usingBuffs.Count; i < l; ++i)
        {
            if (usingBuffs[i].id == buffId)
            {
                // A nonzero realEndTime only schedules the removal for CheckBuff. Zero expires and
                // removes the first buff with that id now.
                if (realEndTime != 0)
                {
                    usingBuffs[i].RealEndTime = realEndTime;
                }
                else
                {
                    usingBuffs[i].Expire();
                    usingBuffs.RemoveAt(i);
                }
                break;
            }
        }
    }
    #endregion

	#region - match_mechanism


	#region - valueChange

	public float GetR(ValueName name)
	{
		// Multiplies the base value by every modifier's value, whatever its type; base 10 with
		// modifiers 0.5 and 2 gives 10.
		float r = owner.GetValueByName (name);
		float c = 1;
		if (valueChanges [(int)name] != null)
		{
			for (int i = 0; i < valueChanges [(int)name].Count; i++)
				c = c * valueChanges [(int)name][i].value;
		}
		return r * c;
	}

	public bool GetRBool(ValueName name)
	{
		// When modifiers exist, the owner's bool is ignored and the result is whether their
		// product is nonzero, so a single 0 forces false.
		if (valueChanges [(int)name] != null && valueChanges [(int)name].Count > 0)
		{
			var r = 1f;
			for (int i = 0; i < valueChanges [(int)name].Count; i++)
				r = r * valueChanges [(int)name][i].value;
			return r == 0? false : true;
		}

		return owner.GetBoolValueByName (name);
	}

	public ValueChange PushValueChange(ValueName name, string type, float value)
	{
		ValueChange valueChange = new ValueChange();
		valueChange.type = type;
		valueChange.value = value;
		valueChange.valueName = name;
		if (valueChanges [(int)name] == null)
		{
			valueChanges [(int)name] = new List<ValueChange>();
		}
		valueChanges [(int)name].Add (valueChange);
		return valueChange;
	}
	public void PopValueChange(ValueChange valueChange)
	{
		valueChanges [(int)valueChange.valueName].Remove (valueChange);
	}
	#endregion

	#region - item
	public void NewItem(Item item)
	{
		item.Status = 1;
		usingItems.Add (item);
	}

	public void CheckItem()
	{
		for (int i = usingItems.Count - 1; i >= 0; i--) {
			var item = usingItems [i];
			// Items whose cooldown has ended go back to status 0 and are dropped; walking
			// backwards keeps the indexes valid.
			if (item.Status == 1 && item.IsCDTimeOut ())
			{
				item.Status = 0;
				usingItems.Remove (item);
			}
		}
	}

	public Item GetItemById(int itemtypeId)
	{
		return usingItems.Find (i => i.id == itemtypeId);
	}
	#endregion
	#endregion


}

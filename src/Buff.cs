/*
 * Represents a timed effect on a unit, filled from a RecvEffectInfo. Buffs chain through child,
 * and the base Fill, Effect, Expire and Update pass the call on to the child. Subclasses override
 * Effect and Expire to show and remove visuals. tweenBuffBegin and tweenBuffEnd push and pop stat
 * multipliers in the target's SkillManager, animated with DOTween.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core;

public class Buff
{
    public Buff child;
    public uint id;
    public long BeginTime = 0L;
    public long EndTime = 0L;
    public long RealEndTime = 0L;
    public int DurationTime;
    public int tweenTime;

    public byte ItemtypeId;
    public byte Superposition;
    public ushort Width;

    public string spriteName;
    public string buffTitle;
    public string buffDes;

    public IBaseSkillObject ToUnit;
    public IBaseSkillObject FromUnit; 

    public List<Field> fields = new List<Field>();
    public List<ValueChange> valueChanges = new List<ValueChange>();

    public Buff(Buff child = null){
        this.child = child;
    }

    //添加参数
    public void Fill(RecvEffectInfo buff)
    {
        // Zero means the field is absent, so only nonzero values overwrite. Unit ids are resolved
        // through ObjectManager, and the same info is then passed to the child.
        if (buff.id != 0)
        {
            this.id = buff.id;
        }
        if (buff.itemtypeId != 0)
        {
            ItemtypeId = buff.itemtypeId;
        }
        if (buff.beginTime != 0)
        {
            BeginTime = buff.beginTime;
        }
        if (buff.endTime != 0)
        {
            EndTime = buff.endTime;
        }
        if (buff.toUnitId != 0)
        {
            ToUnit = ObjectManager.GetUnit(buff.toUnitId);
        }
        if (buff.fromUnitId != 0)
        {
            FromUnit = ObjectManager.GetUnit(buff.fromUnitId);
        }
        if (buff.superposition != 0)
        {
            Superposition = buff.superposition;
        }
        if (buff.width != 0)
        {
            Width = buff.width;
        }
        //添加孩子
        if (this.child != null)
        {
            this.child.Fill(buff);
        }
    }

    public void UpdateFill(RecvEffectInfo buff)
    {
        // Unlike Fill, these three fields are copied even when zero.
        Superposition = buff.superposition;
        BeginTime = buff.beginTime;
        EndTime = buff.endTime;
    }

    //添加控制体现
    public virtual void Effect(object obj = null)
    {
        if (this.child != null)
        {
            this.child.Effect(obj);
        }
    }

    public virtual void Expire()
    {
        if (this.child != null)
        {
            this.child.Expire();
        }
    }

    public virtual void Update()
    {
        if (this.child != null)
        {
            this.child.Update();
        }
    }

    public bool IsTimeOut()
    {
        var nowTime = Helps.GetUnifiedTime();
        return nowTime > EndTime;
    }

    /// <summary>
    /// Pushes a neutral multiplier on the stat and tweens it to ratio; Expire hands the change to
    /// tweenBuffEnd.
    /// </summary>
    public void tweenBuffBegin(ValueName name, float ratio, float seconds, long beginTime)
    {
        // The multiplier starts at 1, so the stat is unchanged until the tween moves it. It is
        // kept in valueChanges so the buff can later hand it to tweenBuffEnd.
        ValueChange vc = ToUnit.SkillManager.PushValueChange(name, "*", 1);
        valueChanges.Add(vc);
        Tween(() => vc.value, v => vc.value = v, ratio, seconds, beginTime);
    }

    /// <summary>
    /// Tweens the multiplier back to 1, then pops it.
    /// </summary>
    public void tweenBuffEnd(ValueChange vc, float seconds, long endTime)
    {
        // The multiplier is popped only in the completion callback, so the stat reaches 1 before
        // the change disappears.
        TweenCallback pop = () => ToUnit.SkillManager.PopValueChange(vc);
        Tween(() => vc.value, v => vc.value = v, 1, seconds, endTime, pop);
    }

    /// <summary>
    /// 变化"引用"属性
    /// </summary>
    /// <param name="getter">引用属性</param>
    /// <param name="setter">设置该属性</param>
    /// <param name="endValue">目标属性</param>
    /// <param name="duration">变更时间</param>
    /// <param name="callback">回调</param>
    public void Tween(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, long tweenBeginTime, TweenCallback callback = null)
    {
		var nowTime = Helps.GetUnifiedTime ();
		var tweenEndValue = endValue;
		// Once tweenTime has passed since tweenBeginTime, the end value is applied at once and the
		// callback runs directly.
		if (nowTime >= tweenBeginTime + this.tweenTime){
			setter (tweenEndValue);
			if (callback != null) callback ();
		}
		else {
			// Otherwise the value jumps to where a linear tween would be by now, and DOTween runs
			// the rest of tweenTime, divided by 1000 for seconds. Example: tweenTime 1000, 400
			// elapsed, current 1, end 0.5: the value is set to 0.8 and then tweened over 0.6
			// seconds.
			var tmp = Mathf.Lerp (getter (), tweenEndValue, (float)(nowTime - tweenBeginTime) / (float)tweenTime);
			setter (tmp);
			TweenerCore<float, float, FloatOptions> core = DOTween.To (getter, setter, tweenEndValue, (tweenTime - (nowTime - tweenBeginTime))/1000f)
		                .OnComplete (callback).SetEase (Ease.Linear);
		}
    }
}

/// <summary>
/// Buff that tweens length, collision and vision toward its ratio fields, each 1 by default, over
/// the item's tween time. Effect and Expire shorten the tween by the time already elapsed. For
/// example, a 500 ms tween that began 200 ms ago runs for 0.3 s. Expire measures from EndTime and
/// covers each entry in valueChanges.
/// </summary>
public class IncrBuff : Buff {
    public float lengthR = 1;
    public float collisionR = 1;

    public float visionR = 1;

    public IncrBuff(Buff child = null) : base(child) {
    }
    public override void Effect(object obj = null) {

        tweenTime = new Item (ItemtypeId).GetTweenTime ();
        long t = Helps.GetUnifiedTime ();
        tweenBuffBegin (ValueName.rLength, lengthR, (tweenTime - (t - BeginTime)) / 1000.0f,BeginTime);
        tweenBuffBegin (ValueName.rCollision, collisionR, (tweenTime - (t - BeginTime)) / 1000.0f, BeginTime);
        tweenBuffBegin (ValueName.rVision, visionR, (tweenTime - (t - BeginTime)) / 1000.0f, BeginTime);

    }

    public override void Expire() {

        long t = Helps.GetUnifiedTime ();
        foreach (var item in valueChanges) {
            tweenBuffEnd (item, (tweenTime - (t - EndTime)) / 1000.0f,EndTime);
        }

    }
}

/*
 * Creates a Field that follows the buffed unit and registers it with the game controller. The buff
 * drives the field on each update and unregisters it on expiry.
 */
using UnityEngine;

/// <summary>
/// 场地控制
/// </summary>
public class FieldBuff : Buff
{
    Field buffField;
    GameController gameController;
    public float fieldWidthR = 1;
    public FieldBuff() : base()
    {}

    public override void Effect(object obj = null)
    {
        CreateField();
    }

    public override void Expire()
    {
        if (gameController == null)
        {
            gameController = GameObject.Find("MainController").GetComponent<GameController>();
        }
        gameController.FarAgent(buffField);
        buffField = null;
    }

    /// <summary>
    /// Relies on buffField, which Effect sets and Expire clears to null.
    /// </summary>
    public override void Update()
    {
        buffField.Update();
    }

    private void CreateField()
    { 
        Field field = new Field();
        // The id is random in the range 1000000000 to 1999999999, because Unity's integer
        // Random.Range excludes its upper bound.
        field.Id = (uint)Random.Range(1000000000, 2000000000);
        field.setFollowTarget(ToUnit, 0);
        field.buff = this;
        field.ItemtypeId = ItemtypeId;
        // fieldWidthR scales the field from the buff's Width; Width 4 with the default 1 gives 4.
        field.NodeWidth = Width * fieldWidthR;
        fields.Add(field);

        if (gameController == null)
        {
            gameController = GameObject.Find("MainController").GetComponent<GameController>();
        }
        gameController.NearAgent(field);
        buffField = field;
    }
}

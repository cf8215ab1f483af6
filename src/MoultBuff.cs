/*
 * Swaps a worm's body to a single skin id while the buff lasts and restores the saved skin on
 * expiry, repainting each body node through SkinManager. When the worm is neither the controlled
 * character nor its teammate, the shadow is replaced and the nickname hidden. The ornament and
 * eyes are hidden in every case. Effect stores the original skin, the shadow and the SkinManager
 * that Expire later uses, so Effect must run first.
 */
using UnityEngine;

public class MoultBuff : Buff
{
    /// <summary>
    /// Cursor for changeSkin: nodes below this index are already painted with the current skin.
    /// </summary>
    int bodyIndex;
    float rate = 0;
    private SkinContent skin, nskin, oSkin;
    private Sprite shadowSprite, nShadowSprite, oShadowSprite;
    private bool isTeammate, isEffect = true;
    WormController wormController;
    SkinManager skinManager;
    public int skinId = 78;

    public MoultBuff() : base()
    { }

    public override void Effect(object obj = null)
    {
        if (ToUnit is Worm)
        {
            Helps.Print("-------------------------隐身skinId:" + skinId);
            // The body uses skinId, 78 by default, for its single entry; head and tail are left
            // empty.
            nskin = new SkinContent()
            {
                body = new int[] { skinId },
                head = new int[0],
                tail = new int[0]
            };

            skinManager = GameObject.Find("SkinManager").GetComponent<SkinManager>();
            Worm character = GameObject.Find("MainController").GetComponent<GameController>().GetCharacter();
            Worm worm = ToUnit as Worm;
            if (wormController == null)
            {
                wormController = worm.GameObject.GetComponent<WormController>();
            }

            isTeammate = worm.TeamManager.IsTeammate(character);

            if (this.wormController.GetLogicObject().ornament != null)
            {
                this.wormController.GetLogicObject().ornament.GameObject.SetActive(false);
            }

            // A worm that is neither the controlled character nor its teammate gets a shadow
            // sprite built from an empty Rect and a hidden nickname; otherwise the current shadow
            // is kept.
            if (!isTeammate && worm != character)
            {
                nShadowSprite = Sprite.Create(new Texture2D(1, 1), new Rect(), new Vector2());
                this.wormController.nickname.gameObject.SetActive(false);
            }
            else
            {
                nShadowSprite = this.wormController.shadowSprite;
            }

            // Saves the original skin and shadow before they are replaced, so that Expire can
            // restore them.
            oSkin = worm.skin.content;
            skin = nskin;
            oShadowSprite = this.wormController.shadowSprite;
            shadowSprite = nShadowSprite;
            isEffect = true;

            long currentTime = Helps.GetUnifiedTime();
            changeSkin(1, worm);
            worm.skin.content = skin;
            this.wormController.shadowSprite = shadowSprite;
            
        }
    }

    public override void Expire()
    {
        if(ToUnit is Worm)
        {
            Worm worm = ToUnit as Worm;
            if (wormController == null)
            {
                wormController = worm.GameObject.GetComponent<WormController>();
            }
            // Resetting the cursor makes changeSkin repaint from node 0 with the restored skin.
            this.bodyIndex = 0;
            this.wormController.nickname.gameObject.SetActive(true);
            

            if (this.wormController.GetLogicObject().ornament != null)
            {
                this.wormController.GetLogicObject().ornament.GameObject.SetActive(true);
            }

            skin = oSkin;
            shadowSprite = oShadowSprite;
            isEffect = false;

            long currentTime = Helps.GetUnifiedTime();
            changeSkin(1, worm);
            worm.skin.content = skin;
            this.wormController.shadowSprite = shadowSprite;
        }
    }

    /// <summary>
    /// Paints nodes from bodyIndex up to floor(Nodes * rate), capped at the number of node
    /// controllers, using the skin and shadowSprite fields, so callers must set those fields first.
    /// With Nodes 12, rate 1 and 10 controllers, end is 10 and nodes 0 to 9 are painted.
    /// </summary>
    private void changeSkin(float rate, Worm worm)
    {
        int end = (int)System.Math.Floor(worm.Nodes * rate);
        end = System.Math.Min(end, wormController.nodeControllers.Count);
        if (bodyIndex >= end)
        {
            return;
        }
        var wormTexture = default(WormTexture);


        for (; bodyIndex < end; bodyIndex++)
        {
            wormTexture = skinManager.GetWormTextureBySkin(skin, worm.Nodes, bodyIndex);
            wormController.nodeControllers[bodyIndex].nodeSprite.sprite = wormTexture.sprite;
            wormController.nodeControllers[bodyIndex].shadowSprite.sprite = shadowSprite;
            wormController.nodeControllers[bodyIndex].lightSprite.sprite = skinManager.GetBaseColorSprite(wormTexture.colorN);
            wormController.nodeControllers[bodyIndex].wormtexture = wormTexture;

            // The eyes are hidden while isEffect is true and shown again once Expire sets it to
            // false.
            if (bodyIndex == 0)
            {
                for (int i = 0, len = wormController.eyes.Count; i < len; i++)
                {
                    wormController.eyes[i].eyeSprite.gameObject.SetActive(!isEffect);
                }
            }
        }
        bodyIndex = end;
    }
}

/*
 * Factory that maps an item type id byte to its Item subclass and passes the id on to that
 * subclass's constructor. Every shown constructor calls InitParam, so each returned item already
 * has its parameters loaded.
 */
using System;
using DG.Tweening;
using MyBitConverter = System.BitConverter;

static class ItemManager {
    public static Item Create(byte itemtypeId) {
        Item item;

        switch (itemtypeId) {
            case 1:
                item = new IncrSpeedItem(itemtypeId);//加速
                break;
            case 2:
                item = new CollapseItem(itemtypeId);
                break;
            case 4:
                item = new ShrinkBallItem(itemtypeId);
                break;
            case 7:
                item = new IncrMagnetItem(itemtypeId);
                break;
            case 17:
                item = new IncrVisionItem(itemtypeId);
                break;
            case 25:
                item = new RewardItem(itemtypeId);
                break;
            case 29:
                item = new AttributeCaptureItem(itemtypeId);
                break;
            case 205:
                item = new PetLengthItem(itemtypeId);
                break;
            // Any id without a case, such as 0 or 3, gives an EmptyItem, so Create never returns
            // null.
            default:
                item = new EmptyItem(itemtypeId);
                break;
        }

        return item ;
    }
}

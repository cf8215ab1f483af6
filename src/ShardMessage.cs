/*
 * Holds a shard and its commodity, both set from outside. Clicking the button puts a shardPanel
 * prefab under MainCanvas, centred at unit scale, and hands both objects to its SetShardMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShardMessage : MonoBehaviour
{
    public Commodities shardCom;
    public Resourcetypes shard;
    [SerializeField]
    Button shardBtn;
    private void Start()
    {
        shardBtn.onClick.AddListener(Onclick);
    }
    void Onclick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        GameObject shardPanel = Instantiate(Resources.Load("Perfabs/UIPerfabs/shardPanel"), GameObject.Find("MainCanvas").transform) as GameObject;
        shardPanel.transform.localScale = Vector3.one;
        shardPanel.transform.localPosition = Vector3.zero;
        shardPanel.GetComponent<SetShardMessage>().SetMessage(shard,shardCom);
    }
}

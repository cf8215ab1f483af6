/*
 * Fills one player's portrait slot. SetMessage records whether the player currently has a worm and
 * then calls messageInit. messageInit sets the team frame and refreshes the nickname on that
 * worm's controller. A living player gets the worm-type icon in full colour; a dead one gets a
 * greyed icon and a respawn countdown in whole seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetIconMessage : MonoBehaviour {

	[SerializeField]
	private Sprite touxiangkuang;
	[SerializeField]
	private Sprite diren;
	[SerializeField]
	private Sprite duiyou;

	[SerializeField]
	private Image Icon;

	[SerializeField]
	private Image Team;

	[SerializeField]
	private Text birthTimeText;

	private SimpleWorm worm;

	private Player player;

	private bool isDead;

	/// <summary>
	/// Holds the last loaded wormtypeId so the sprite reloads only when the type changes; it starts
	/// at 0.
	/// </summary>
	private byte typeId;

	private uint id;

	public void SetMessage(Player player){

		if (player.worm != null) {
			isDead = false;
			this.worm = player.worm.Value;
		} else {
			isDead = true;
		}

		this.player = player;

		messageInit ();
	}


	void messageInit(){

		//渲染头像框的颜色
		if (player.teamId == 1) {
			Team.sprite = diren;
		} else {
			Team.sprite = duiyou;
		}
			
		//设置头顶昵称
		if (player.worm != null) {
			foreach (Worm worm in ObjectManager<Worm>.dict.Values) {
				if (worm.Id == player.worm.Value.id) {
					WormController controller = worm.GameObject.GetComponent<WormController> ();
					controller.nickname.text = worm.name;
				}
			}
		}
			

		//玩家存活情况
		if (isDead == false) {

			Icon.color = new Color (1, 1, 1);
			birthTimeText.gameObject.SetActive (false);

			//只有在蠕虫 id变化时才调用l



				//设置图片
				if (typeId != worm.wormtypeId) {
					string name = ConfigManager.wormtypes [worm.wormtypeId].name_en;
					Sprite sprite = Resources.Load<Sprite> ("shop/wormsmall/worm/" + name);
					Icon.sprite = sprite;

					typeId = worm.wormtypeId;
				}
		} else {
			Icon.color = new Color (0.3137255f, 0.3137255f, 0.3137255f);

			birthTimeText.gameObject.SetActive (true);

			// Example: nextBirthTime 4200 ms ahead gives 4.2, rounded up to 5; a time already
			// passed goes negative and is clamped to 0 below.
			int time = (int)System.Math.Ceiling ((player.nextBirthTime - Helps.GetUnifiedTime ()) / 1000d);


			time = (time > 0) ? time : 0;

			birthTimeText.text = time.ToString ();

		}
	}
}

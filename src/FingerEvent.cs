/*
 * Measures horizontal drags through the static FingerGestures events, which are subscribed while
 * the component is enabled and removed when it is disabled. On release, a rightward drag over 400
 * moves the index panel from status 1 to 2, and a leftward one moves it from 2 to 1, each calling
 * MoveBackgroundImage, but only while no tween is playing.
 */
using UnityEngine;

public class FingerEvent : MonoBehaviour {
	
	private float fingerStartX;//记录在屏幕上移动的手指的初始X位置
	private float fingerMoveX;//记录手指在屏幕上移动的X距离
	
	void OnEnable()
	{
		AddGesture ();
	}
	
	public void AddGesture()
	{
		//监听手指按下、释放、和滑动事件: 每次打开/关闭面板都得添加/移除事件监听
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
		FingerGestures.OnFingerDragMove += OnFingerDragMove;

	}
	
	public void RemoveGesture()
	{
		//监听手指按下、释放、和滑动事件: 每次打开/关闭面板都得添加/移除事件监听
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
		FingerGestures.OnFingerDragMove -= OnFingerDragMove;

	}
	
	void OnDisable()
	{
		RemoveGesture ();
	}

	//取得手指按下位置
	void OnFingerDown( int fingerIndex, Vector2 fingerPos )
	{
		fingerStartX = fingerPos.x;
		// Reset on press so a tap with no drag leaves zero and triggers nothing.
		fingerMoveX = 0;
	}
	
	//取得手指释放时位置，并判断移动距离，达到条件则发生横开消失
	void OnFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown )
	{
		print ("---------------moveX:" + fingerMoveX);
		if (fingerMoveX > 400 && NewIndexManager.indexPanelTranformStatus == 1 && !NewIndexManager.isiTweenPlaying) {
			NewIndexManager.indexPanelTranformStatus = 2;
			GameObject.Find ("IndexPanel").GetComponent<NewIndexManager> ().MoveBackgroundImage (true);
			// Cleared after a switch so the same drag cannot trigger again.
			fingerMoveX = 0;
			
		} else if (fingerMoveX < -400 && NewIndexManager.indexPanelTranformStatus == 2 && !NewIndexManager.isiTweenPlaying) {
			NewIndexManager.indexPanelTranformStatus = 1;
			GameObject.Find ("IndexPanel").GetComponent<NewIndexManager> ().MoveBackgroundImage (false);
			fingerMoveX = 0;
		}
	}
	
	//取得手指位移的距离
	void OnFingerDragMove( int fingerIndex, Vector2 fingerPos, Vector2 delta )
	{
		// Total offset from the press point, not the per-frame delta: start 100 and now 600 give
		// 500, past the 400 threshold.
		fingerMoveX = fingerPos.x - fingerStartX;
		float nowX = this.transform.position.x;
	}
	
	//计算出目标对象的世界坐标
	private Vector3 GetWorldPos( Vector2 screenPos )
	{
		Camera camera = Camera.main;//Mathf.Abs( transform.position.z - camera.transform.position.z ) 实现取距离相机的长度
		return camera.ScreenToWorldPoint( new Vector3( screenPos.x, screenPos.y, Mathf.Abs( transform.position.z - camera.transform.position.z ) ) );
	}
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// Editor tool: holding the left mouse button draws a path, right click removes the last point, Esc
/// detaches the current line, P runs the target along the path and O stops it.
/// </summary>
public class TrackEditManager : MonoBehaviour {

	/// <summary>
	/// 轨迹物体预制件
	/// </summary>
	public GameObject TrueTrackPrefab;
	/// <summary>
	/// Track
	/// </summary>
	public GameObject MB_Track;
	/// <summary>
	/// LineRenderer 线段渲染器
	/// </summary>
	public LineRenderer MB_LineRenderer;
	/// <summary>
	/// 实时轨迹
	/// </summary>
	public TrueTrack MB_TrueTrack;
	/// <summary>
	/// 目标点
	/// </summary>
	public GameObject Target;
	/// <summary>
	/// 目标点移动速度
	/// </summary>
	public float TargetSpeed;

	Vector3 basic_pos;
	int number;
	bool GoBack;

	// Use this for initialization
	void Start () {
		MB_Track = GameObject.Find ("Track").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		// 鼠标按下时点轨迹
		if (Input.GetMouseButton (0)) {
			// First frame of a press: the line is found under Track or created from the prefab,
			// and the first point is added at once.
			if (MB_LineRenderer == null) {
				// 如果MB_Track里有LineRenderer组件，直接获取
				if (MB_Track.GetComponentInChildren<LineRenderer> ()) {
					MB_LineRenderer = MB_Track.GetComponentInChildren<LineRenderer> ();
				} else {
					// 创建一个轨迹物体预制件 并且获取到他的LineRenderer组件
					MB_LineRenderer = Instantiate (TrueTrackPrefab).GetComponent<LineRenderer> ();
					MB_LineRenderer.name = "TrueTrack";
					// 设置到MB_Track下面~然后进行重置
					MB_LineRenderer.transform.SetParent (MB_Track.transform);
					MB_LineRenderer.transform.localScale = Vector3.one;
					MB_LineRenderer.transform.localPosition = Vector3.zero;
					MB_LineRenderer.transform.localEulerAngles = Vector3.zero;
				}
				MB_LineRenderer.positionCount++;
				Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 0));
				// Screen X/Y becomes track X/Z with Y flattened to 0, so the path lies on the
				// ground plane.
				MB_LineRenderer.SetPosition (MB_LineRenderer.positionCount - 1, new Vector3 (mousePos.x, 0, mousePos.y));
				basic_pos = mousePos;
				MB_TrueTrack = MB_LineRenderer.GetComponent<TrueTrack> ();
			} else {
				Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 0));
				float _distance = Vector3.Distance (mousePos, basic_pos);
				// A new point is added only after the cursor moves at least 0.25 units from the
				// last stored point, so holding still adds nothing.
				if (_distance >= 0.25f) {
					MB_LineRenderer.positionCount++;
					MB_LineRenderer.SetPosition (MB_LineRenderer.positionCount - 1, new Vector3 (mousePos.x, 0, mousePos.y));
					basic_pos = mousePos;
				}
			}
		}
		// 鼠标右键~删除最后一个点
		if(Input.GetMouseButtonDown(1) && MB_LineRenderer != null && MB_LineRenderer.positionCount > 0){
			// The point count never goes below zero, because the condition above requires it to be
			// greater than zero first.
			MB_LineRenderer.positionCount--;
		}
		// Esc取消
		if (Input.GetKeyDown (KeyCode.Escape)) {
			MB_Track = GameObject.Find ("Track").gameObject;
			// The playback along the line stops with it (P plays the next line).
			Target.transform.DOKill (false);
			// 不是把场景里物体一起删掉，只是取消了关联
			// The line leaves Track, so the next press starts a new line instead of finding it there.
			if (MB_LineRenderer != null) {
				MB_LineRenderer.transform.SetParent (MB_Track.transform.parent);
			}
			MB_LineRenderer = null;
			MB_TrueTrack = null;
		}
		// P测试轨迹
		if (Input.GetKeyDown (KeyCode.P) && MB_LineRenderer != null) {
			GoBack = false;
			Target.transform.SetParent (MB_Track.transform);
			Target.transform.localScale = Vector3.one;
			number = 0;
			// Playback always starts from point 0; a line with no points would fail here.
			Target.transform.localPosition = MB_LineRenderer.GetPosition (number);
			TargetMove ();
		}
		// O 杀死当前Tween
		if (Input.GetKeyDown (KeyCode.O)) {
			Target.transform.DOKill (false);
		}
	}

	/// <summary>
	/// Moves the target one segment at a time and calls itself from each tween's OnComplete.
	/// Duration = segment length / TrackSpeed, so a 5-unit segment at speed 2 takes 2.5s. A
	/// TrackSpeed of zero gives an infinite duration.
	/// </summary>
	void TargetMove(){
		// 正向移动
		if (GoBack == false) {
			// 如果下一个点为最后一个点，需判断是否回头~
			if (number + 1 >= MB_LineRenderer.positionCount) {
				// 如果不回头 则继续之前杀死的Tween重新移动
				if (!MB_TrueTrack.TrackGoBack) {
					// At the last point, a looping track tweens straight back to point 0 and
					// restarts from there.
					Target.transform.DOKill (false);
					// 轨迹的长度的绝对值
					float _length1 = Vector3.Distance (MB_LineRenderer.GetPosition (MB_LineRenderer.positionCount - 1), MB_LineRenderer.GetPosition (0));
					// 设定时间=轨迹的长度的绝对值/轨迹的速度
					float _time = _length1 / MB_TrueTrack.TrackSpeed;
					Target.transform.DOLocalMove (MB_LineRenderer.GetPosition (0), _time)
							.SetEase (Ease.Linear) // 平滑地
							.OnComplete (() => {
								number = 0;
								TargetMove ();
							});
				}
				// 如果回头则GoBack设为true
				else if (number > 0) {
					// Ping-pong track: switch direction and step back from the last point instead
					// of closing the loop. A one-point line has none to step back to.
					GoBack = true;
					TargetMove ();
				}
			} 
			// 如果下一个点不是最后一个 则继续之前杀死的Tween重新移动
			else {
				Target.transform.DOKill (false);
				// 轨迹的长度的绝对值
				float _length1 = Vector3.Distance (MB_LineRenderer.GetPosition (number), MB_LineRenderer.GetPosition (number + 1));
				// 设定时间=轨迹的长度的绝对值/轨迹的速度
				float _time = _length1 / MB_TrueTrack.TrackSpeed;
				Target.transform.DOLocalMove (MB_LineRenderer.GetPosition (number + 1), _time)
						.SetEase (Ease.Linear) // 平滑地
						.OnComplete (() => {
							number++;
							TargetMove ();
						});
			}
		} 
		// 逆向移动
		else {
			Target.transform.DOKill (false);
			// 轨迹的长度的绝对值
			float _length1 = Vector3.Distance (MB_LineRenderer.GetPosition (number), MB_LineRenderer.GetPosition (number - 1));
			// 设定时间=轨迹的长度的绝对值/轨迹的速度
			float _time = _length1 / MB_TrueTrack.TrackSpeed;
			Target.transform.DOLocalMove (MB_LineRenderer.GetPosition (number - 1), _time)
					.SetEase (Ease.Linear) // 平滑地
					.OnComplete (() => {
						number--;
						// 如果i-1为零则回头~
						if (number - 1 < 0) {
							GoBack = false;
						}
						TargetMove ();
					});
		}
	}
}

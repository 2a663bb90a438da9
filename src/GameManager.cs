/*
 * Runs a driving session. Start spawns the selected car prefab and the first map piece. Each frame
 * the camera follows the car and zooms with its height above ground, while map pieces are added
 * ahead and the oldest removed. It also holds the run's coin, nitrogen and distance counters that
 * Car and Coin update, and the R key calls Recover.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
		#region
	
		public static GameManager Instance;
		private Transform m_carPrefab;
		private Transform m_mapPrefab;
		public Transform m_coinPrefab;
		public Transform m_obstaclePrefab;
		public Transform m_gasPrefab;
	
		//载入路线指针
		protected int m_curMapId;
		//地图数量
		protected int m_mapCnt;
	
		//小车选择可以数组。
	public Transform[] m_carTable;
		public Transform[] m_mapTable;

		#endregion
	
		#region
	
		//简易数表
	public	ArrayList m_maps = new ArrayList ();
		//	最后一块地图
		protected Transform m_curTrans;
		//	就小车的id
		protected int m_carId = 1;
		//金币余额
		private int m_coinNum;
		//氮气
		private int m_nitrogen;
		//氮气积累量
		private float m_nitrogenPercent;
		//行驶距离
		private int m_distance;
		public string m_overInfo;
		public float m_criticalSpeed = 3.0f;
		public float m_lowSpeedTime = 3.0f;
		//摄像机根据情况变化尺寸的时间间隔
		private float m_cameraReflashTime = 0.3f;
		//摄像机变化时间计数器
		private float m_cameraReflashTimeCnt;
		private float m_cameraSize = 5.0f;
		//当前车辆的高度和上一次记录的高度。
		private float m_carHeight;
		private float m_cameraPrevHeight;
		private float m_maxCamera = 10.0f;
		public int m_maxMapNum = 10;
	
		#endregion
	
		public GameManager ()
		{
				Instance = this;
		}
	
		void Start ()
		{
				Camera.main.orthographicSize = m_cameraSize;
				m_carId = GameScene.instance.getCarId ();
				Debug.Log (m_carId);
				// getCarId gives a 0-based id, so m_carTable holds car 1 in slot 0.
				m_carPrefab = m_carTable [m_carId];
				Instantiate (m_carPrefab, new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y + 1, 0), Quaternion.identity);
				m_curMapId = 0;
				Transform firstMap = (Transform)Instantiate (m_mapTable [0], new Vector3 (-4.0f, 0, 0), Quaternion.identity);
				firstMap.GetComponent<Map> ().m_isFirstMap = true;
				m_maps.Add (firstMap);
				m_mapCnt++;
		}
	
		void Update ()
		{
				AdjustCamera ();
			
				m_curTrans = ((Transform)m_maps [m_maps.Count - 1]);
				Vector3 v = Car.Instance.transform.position;
				// Loads a piece once the car is within one view width of the last piece's right
				// edge (centre plus half its width). E.g. with centre 0, width 40 and size 5 at
				// 16:9, it triggers past x ≈ 2.2. At most one piece is added per frame.
				if (v.x > m_curTrans.position.x + m_curTrans.gameObject.renderer.bounds.size.x / 2 - Camera.main.GetComponent<Camera> ().orthographicSize * 2 * Screen.width / Screen.height) {
						LoadNextMap ();
						UnloadPrevMap ();
				}
				if (Input.GetKeyDown (KeyCode.R)) {
						Recover ();
				}
		}
	
		/// <summary>
		/// Samples car height every 0.3 s and, in between, blends from the previous sample to the
		/// latest by the elapsed fraction, adding base size 5 and capping at 10. E.g. samples 2
		/// then 4, 0.15 s in: 5 + 2 + 2 × 0.5 = 8.
		/// </summary>
		private void AdjustCamera ()
		{
				if (m_cameraReflashTimeCnt >= m_cameraReflashTime) {
						m_cameraPrevHeight = m_carHeight;
						m_carHeight = Car.Instance.GetHeight ();
						m_cameraReflashTimeCnt = 0;
				} else {
						m_cameraReflashTimeCnt += Time.deltaTime;
				}
				float height = m_cameraSize + m_cameraPrevHeight + (m_carHeight - m_cameraPrevHeight) * m_cameraReflashTimeCnt / m_cameraReflashTime;
				if (height <= m_maxCamera) {
						Camera.main.orthographicSize = height;
				} else {
						Camera.main.orthographicSize = m_maxCamera;
				}
				if (Car.Instance) {
						Camera.main.transform.position = new Vector3 (Car.Instance.transform.position.x + 5.0f, Car.Instance.transform.position.y, -10);
				}
		}
	
		/// <summary>
		/// Called right after each load, so the list stays at m_maxMapNum pieces, dropping the
		/// oldest first.
		/// </summary>
		private void UnloadPrevMap ()
		{
				if (m_maps.Count >= m_maxMapNum + 1) {
						Transform destroyObj = (Transform)m_maps [0];
						m_maps.Remove (destroyObj);
						Destroy (destroyObj.gameObject);
						m_mapCnt--;
				}
		}
	
		/// <summary>
		/// Cycles through m_mapTable in order, wrapping at its end, and places the new piece one
		/// last-piece width to the right at the same height.
		/// </summary>
		private void LoadNextMap ()
		{
				Transform t = (Transform)Instantiate (m_mapTable [(m_curMapId + 1) % m_mapTable.Length], new Vector3 (m_curTrans.position.x + m_curTrans.gameObject.renderer.bounds.size.x, m_curTrans.position.y, 0), Quaternion.identity);
				m_maps.Add (t);
				m_curMapId = (m_curMapId + 1) % m_mapTable.Length;
				m_mapCnt++;
		}

		public void GainCoin (int coin)
		{
				m_coinNum = m_coinNum + coin;
		}
	
		public int GetCoin ()
		{
				return m_coinNum;
		}
	
		public void GainNitrogen (int n)
		{
				m_nitrogen += n;
		}
	
		/// <summary>
		/// Reaching 1 grants one nitrogen and resets to 0, discarding any excess: 0.998 + 0.004
		/// gives one nitrogen and 0.
		/// </summary>
		public void GainNitrogenPercent (float n)
		{
				m_nitrogenPercent += n;
				if (m_nitrogenPercent >= 1) {
						GainNitrogen (1);
						m_nitrogenPercent = 0;
				}
		}
	
		public int GetNitrogen ()
		{
				return m_nitrogen;
		}
	
		public float GetNitrogenPercent ()
		{
				return m_nitrogenPercent;
		}
	
		public void SetDistance (int distance)
		{
				m_distance = distance;
		}
	
		public int GetDistance ()
		{
				return m_distance;
		}
	
		/// <summary>
		/// Clears obstacles on every loaded piece, then stops and uprights the car. It resets the
		/// camera before placing the car 5 units left of it and 3 above, matching AdjustCamera's
		/// offset. Adding the current percent to itself doubles it: 0.6 becomes 1.2, which grants
		/// one nitrogen.
		/// </summary>
		public void Recover ()
		{
				Debug.Log ("Resume");
				for (int i = 0; i < m_maps.Count; i ++) {
						((Transform)m_maps [i]).GetComponent<Map> ().ClearAllObstacles ();
				}
				Car.Instance.ResumeLowSpeedTime ();
				Car.Instance.rigidBody.velocity = new Vector2 (0, 0);
				Car.Instance.transform.eulerAngles = new Vector3 (0, 0, 0);
				GainNitrogenPercent (GetNitrogenPercent ());
				Camera.main.orthographicSize = m_cameraSize;
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, 0, Camera.main.transform.position.z);
				Car.Instance.transform.position = new Vector3 (Camera.main.transform.position.x - 5.0f, Camera.main.transform.position.y + 3.0f, -0.1f);
		}
}

/*
 * Drives the player's car while GameScene is in its DURING state. FixedUpdate turns held keys into
 * forces or velocity changes on the body and both wheel rigidbodies. Update reports distance and
 * nitrogen progress to GameManager, tests the out-of-gas and low-speed game-over rules, and reads
 * the L boost key. Heading comes from the body's z angle, so a flipped car drives the other way.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
		//车名
		public string m_name = string.Empty;
		//最大速度
		public int m_maxSpeed = 20;
		//跳跃力
		public int m_jumpVelocity = 8;
		//冲刺
		public int m_acceleration = 20;
		//灵活度
		public int m_rotateForce = 10;
		//加速度
		public int m_speedUpSpeed = 20;
		//	加速加的氮气
		public int m_nitrogenAddSpeed = 20;
		//汽油上限
		public int m_gasCapacity = 100;
		//一段时间消耗的汽油
		public int m_gasCost = 1;
		public static Car Instance;
		public Rigidbody2D rigidBody;
		//是否可倒退
		public bool m_canBack;
		//当前速度
		public Vector2 m_currentSpeed;
		//是否跳跃了
		public bool isJumping;
		//两个车轮
		public Transform m_wheel1;
		public Transform m_wheel2;
		//喷射效果预制体
		public Transform m_firePrefab;
		//当前的喷射效果
		public Transform m_fire;
		//车的id
		public int m_carId;
		//汽油余量
		private int m_gasAmount = 100;
		//小车加速状态
		public bool m_speedUpState;
		//低速状态
		private bool m_lowSpeedState = true;
		//低速持续时间
		private float m_lowSpeedTime;

		public Car ()
		{
				Instance = this;
		}

		private Vector3 startPos;
		private Vector3 m_prevPos;
		/// <summary>
		/// Result of the last completed GetHeight search, returned again when the ray meets
		/// something not tagged ground.
		/// </summary>
		private float m_carHeight;

		void Start ()
		{
				GameScene.instance.setCarInf();
                startPos = transform.position;
				m_prevPos = startPos;
				rigidBody = this.GetComponent<Rigidbody2D> ();
		}

		void Update ()
		{
				if (GameScene.instance.State == GameScene.DURING) {
						GameManager.Instance.SetDistance ((int)(transform.position.x - startPos.x));
						// With m_nitrogenAddSpeed 20, each unit moved right adds 0.004, so 250
						// units earn one nitrogen; moving left subtracts progress.
						GameManager.Instance.GainNitrogenPercent ((transform.position.x - m_prevPos.x) * m_nitrogenAddSpeed * 0.0002f);
						// m_prevPos starts at the start position, so the first frame counts only
						// the distance moved since then.
						m_prevPos = transform.position;

						CheckGas ();
						CheckSpeed ();

						// One-frame key presses are read here, once a frame, not in FixedUpdate.
						if (Input.GetKeyDown (KeyCode.L)) {
								SpeedUp ();
						}

						if (m_fire) {
								m_fire.position = transform.FindChild ("FirePos").position;
								m_fire.eulerAngles = new Vector3 (0 + transform.rotation.eulerAngles.z, 270, 180);
						}
				}
		}

		/// <summary>
		/// Binary-searches the distance from 2 units below the car down to the nearest collider,
		/// using ray length as the probe: a hit lowers the upper bound, a miss raises the lower,
		/// until the step is 0.2 or less. With ground 30 units down, the probes run 200, 100, 50,
		/// 25, 37.5 and settle near 29.98. With nothing within 200, the first miss ends the search
		/// at 200.
		/// </summary>
		public float GetHeight ()
		{
				float max = 200;
				float min = 0;
				float up = 200;
				float delta = 1;
				float precision = 0.2F;
				Vector2 start;
				Vector2 dir;
				start = new Vector2 (transform.position.x, transform.position.y - 2);
				dir = new Vector2 (0, -1);

				while (delta > precision) {
						RaycastHit2D result = Physics2D.Raycast (start, dir, max);
						if (result) {
								if(result.transform.tag != "ground"){
							return m_carHeight;
						}
								delta = max - min;
								up = max;
								max = (max + min) / 2;
						} else {
								delta = up - max;
								min = max;
								max = (max + up) / 2;
						}


				}
				m_carHeight = max;
				return max;
		}

		/// <summary>
		/// An empty tank ends the run only after horizontal speed drops under 0.2, so the car can
		/// still coast on.
		/// </summary>
		private void CheckGas ()
		{
				if (GetGas () <= 0) {
						if(Mathf.Abs(rigidBody.velocity.x) < 0.2 && GameScene.instance.State == GameScene.DURING){
								Debug.Log ("Game over!");
								GameManager.Instance.m_overInfo = "Out of gas!";
								Debug.Log (GameManager.Instance.m_overInfo);
								GameScene.instance.State = GameScene.AFTER;
						}
				}
		}

		/// <summary>
		/// Accumulates time at or below GameManager.m_criticalSpeed, using the previous frame's
		/// state, and ends the run once that time reaches GameManager.m_lowSpeedTime. Any frame
		/// above the critical speed zeroes it. Speed x is signed, so reversing counts as slow.
		/// </summary>
		private void CheckSpeed ()
		{
				if (m_lowSpeedState) {
						m_lowSpeedTime += Time.deltaTime;
				}
				if (rigidBody.velocity.x > GameManager.Instance.m_criticalSpeed) {
						m_lowSpeedState = false;
						m_lowSpeedTime = 0;
				} else {
						m_lowSpeedState = true;
				}
				if (m_lowSpeedTime >= GameManager.Instance.m_lowSpeedTime && GameScene.instance.State == GameScene.DURING) {
						Debug.Log ("Game over!");
						GameManager.Instance.m_overInfo = "Speed too low!";
						Debug.Log (GameManager.Instance.m_overInfo);
						GameScene.instance.State = GameScene.AFTER;
				}
		}

		void FixedUpdate ()
		{
				if (GameScene.instance.State == GameScene.DURING) {
						Control ();
				}
		}

		public void ResumeLowSpeedTime ()
		{
				m_lowSpeedTime = 0;
		}

		/// <summary>
		/// Ground contact comes only from the isJumping flag, not a physics query; in this class
		/// only Jump writes it, setting it true.
		/// </summary>
		private bool IsWheelOnGround ()
		{
				return !isJumping;
		}

		/// <summary>
		/// Held keys are read in FixedUpdate; the one-frame press of L is read in Update.
		/// </summary>
		private void Control ()
		{
				float vInput = Input.GetAxis ("Horizontal");
		
				if (vInput > 0) {
						MoveOn ();
			
				} else if (vInput < 0) {
						Stop ();
				}

				if (Input.GetKey (KeyCode.Space)) {
						Jump ();
				}
		
				if (Input.GetKey (KeyCode.O)) {
						LeftRotate ();
				}
		
				if (Input.GetKey (KeyCode.P)) {
						RightRotate ();
				}
		}

		/// <summary>
		/// Force is added only while speed is below m_maxSpeed, but m_gasCost is spent on every
		/// call that passes the gas and ground tests, even at top speed.
		/// </summary>
		public void MoveOn ()
		{
				if (m_gasAmount <= 0) {
						return;
				}

				if (!IsWheelOnGround ()) {
						return;
				}
				m_currentSpeed = rigidBody.velocity;
				int flag;
				// flag is 1 when facing right (z below 90 or above 270), else -1, so dir points
				// forward even when flipped. E.g. z = 30 gives (1, 0.577), normalised to about
				// (0.866, 0.5); z = 180 gives (-1, 0).
				if (transform.rotation.eulerAngles.z < 90 || transform.rotation.eulerAngles.z > 270) {
						flag = 1;
				} else {
						flag = -1;
				}
				Vector2 dir = new Vector2 (flag, flag * Mathf.Tan (transform.rotation.eulerAngles.z / 180.0f * 3.1415926f));
				dir = dir.normalized;
				if (Vector2.Distance (Vector2.zero, m_currentSpeed) < m_maxSpeed)
						rigidBody.AddForce (dir * rigidBody.mass * m_acceleration);
				GainGas (-m_gasCost);
		}
	
		/// <summary>
		/// Both wheels are nudged 0.1 down on every call, even in the air. The braking force
		/// opposes the heading and uses no gas. It applies below m_maxSpeed, and only while moving
		/// right or when m_canBack is set.
		/// </summary>
		public void Stop ()
		{
				m_currentSpeed = rigidBody.velocity;
		
				m_wheel1.rigidbody2D.position = new Vector2 (m_wheel1.rigidbody2D.position.x, m_wheel1.rigidbody2D.position.y - 0.1f);
				m_wheel2.rigidbody2D.position = new Vector2 (m_wheel2.rigidbody2D.position.x, m_wheel2.rigidbody2D.position.y - 0.1f);
				if (!IsWheelOnGround ()) {
						return;
				}
		
				int flag;
				if (transform.rotation.eulerAngles.z < 90 || transform.rotation.eulerAngles.z > 270) {
						flag = 1;
				} else {
						flag = -1;
				}
				Vector2 dir = new Vector2 (flag, flag * Mathf.Tan (transform.rotation.eulerAngles.z / 180.0f * 3.1415926f));
				dir = dir.normalized;
		
				if (Vector2.Distance (Vector2.zero, m_currentSpeed) < m_maxSpeed)
						if (rigidBody.velocity.x > 0 || m_canBack)
								rigidBody.AddForce (dir * -rigidBody.mass * m_acceleration);
		}
	
		public void Jump ()
		{
				m_currentSpeed = rigidBody.velocity;
				m_wheel1.rigidbody2D.position = new Vector2 (m_wheel1.rigidbody2D.position.x, m_wheel1.rigidbody2D.position.y - 0.1f);
				m_wheel2.rigidbody2D.position = new Vector2 (m_wheel2.rigidbody2D.position.x, m_wheel2.rigidbody2D.position.y - 0.1f);
				if (IsWheelOnGround ()) {
						rigidBody.velocity = new Vector2 (m_currentSpeed.x, m_jumpVelocity);
						m_wheel1.rigidbody2D.velocity = new Vector2 (m_currentSpeed.x, m_jumpVelocity);
						m_wheel2.rigidbody2D.velocity = new Vector2 (m_currentSpeed.x, m_jumpVelocity);
						isJumping = true;
				}
		}
	
		/// <summary>
		/// Works only in the air: pushes the two wheels in opposite directions along the z + 90
		/// line with force mass × m_rotateForce, which turns the car; RightRotate swaps the signs.
		/// </summary>
		public void LeftRotate ()
		{
				if (!IsWheelOnGround ()) {
						int flag;
						// eulerAngles.z lies in 0..360, so z + 90 is at least 90 and flag is 1
						// only when z exceeds 180.
						if (transform.rotation.eulerAngles.z + 90 < 90 || transform.rotation.eulerAngles.z + 90 > 270) {
								flag = 1;
						} else {
								flag = -1;
						}
						Vector2 dir = new Vector2 (flag, flag * Mathf.Tan ((transform.rotation.eulerAngles.z + 90) / 180.0f * 3.1415926f));
						dir = dir.normalized;
			
						m_wheel1.rigidbody2D.AddForce (dir * rigidBody.mass * m_rotateForce);
						m_wheel2.rigidbody2D.AddForce (-dir * rigidBody.mass * m_rotateForce);
				}
		}
	
		public void RightRotate ()
		{
				if (!IsWheelOnGround ()) {
						int flag;
						if (transform.rotation.eulerAngles.z + 90 < 90 || transform.rotation.eulerAngles.z + 90 > 270) {
								flag = 1;
						} else {
								flag = -1;
						}
						Vector2 dir = new Vector2 (flag, flag * Mathf.Tan ((transform.rotation.eulerAngles.z + 90) / 180.0f * 3.1415926f));
						dir = dir.normalized;
						m_wheel1.rigidbody2D.AddForce (-dir * rigidBody.mass * m_rotateForce);
						m_wheel2.rigidbody2D.AddForce (dir * rigidBody.mass * m_rotateForce);
				}
		}
	
		/// <summary>
		/// Spends one nitrogen to add m_speedUpSpeed along the heading to the velocity of the body
		/// and both wheels, ignoring m_maxSpeed and ground contact. Level at (8, 0) with 20, all
		/// three become (28, 0).
		/// </summary>
		public void SpeedUp ()
		{
				if (GameManager.Instance.GetNitrogen () <= 0) {
						return;
				}
		
				GameManager.Instance.GainNitrogen (-1);
				ShowFire ();
		
				m_currentSpeed = rigidBody.velocity;
				int flag;
				if (transform.rotation.eulerAngles.z < 90 || transform.rotation.eulerAngles.z > 270) {
						flag = 1;
				} else {
						flag = -1;
				}
				Vector2 dir = new Vector2 (flag, flag * Mathf.Tan (transform.rotation.eulerAngles.z / 180.0f * 3.1415926f));
				dir = dir.normalized;
				rigidBody.velocity = new Vector2 (m_currentSpeed.x + dir.x * m_speedUpSpeed, m_currentSpeed.y + dir.y * m_speedUpSpeed);
				m_wheel1.rigidbody2D.velocity = new Vector2 (m_currentSpeed.x + dir.x * m_speedUpSpeed, m_currentSpeed.y + dir.y * m_speedUpSpeed);
				m_wheel2.rigidbody2D.velocity = new Vector2 (m_currentSpeed.x + dir.x * m_speedUpSpeed, m_currentSpeed.y + dir.y * m_speedUpSpeed);
				m_speedUpState = true;
		}

		public void ShowFire ()
		{
				if (m_fire) {
						Destroy (m_fire.gameObject);
				}
				m_fire = (Transform)Instantiate (m_firePrefab, transform.FindChild ("FirePos").position, Quaternion.identity);
				m_fire.eulerAngles = new Vector3 (0, 270, 180);
		}

		/// <summary>
		/// Clamps to 0..m_gasCapacity: 95 + 10 with capacity 100 gives 100, and 1 - 3 gives 0. The
		/// tank starts at 100 whatever the capacity.
		/// </summary>
		public void GainGas (int gas)
		{
				m_gasAmount += gas;
				if (m_gasAmount < 0)
						m_gasAmount = 0;
				if (m_gasAmount > m_gasCapacity)
						m_gasAmount = m_gasCapacity;
		}
	
		public int GetGas ()
		{
				return m_gasAmount;
		}
	
		public int GetGasCapacity ()
		{
				return m_gasCapacity;
		}
}

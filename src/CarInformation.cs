/*
 * Holds the stat table for the nine selectable cars, which CarScene reads by id minus one to show
 * a car's details. Each entry's arguments follow the constructor order, so the fifth and sixth
 * values are acceleration and rotateForce.
 */
using UnityEngine;

public class CarInformation
{
		//车的id
		public int m_carId;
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
		public int m_nitrogenAddSpeed = 10;
		//	汽油上限
		public int m_gasCapacity = 100;
		//	一段时间消耗的汽油
		public int m_gasCost = 1;

	/// <summary>
	/// Index is id - 1, so car 3 sits at index 2 with maxSpeed 21 and gasCapacity 130. Across the
	/// table, rotateForce, speedUpSpeed and gasCost stay at 10, 20 and 1.
	/// </summary>
	public static CarInformation[] carInformation = {
			new CarInformation(1, "蓝色风暴", 15, 8, 18, 10, 20, 15, 100, 1),
			new CarInformation(2, "黑色风暴", 18, 8, 20, 10, 20, 20, 110, 1),
			new CarInformation(3, "灰色风暴", 21, 8, 22, 10, 20, 25, 130, 1),
			new CarInformation(4, "粉色风暴", 24, 9, 23, 10, 20, 28, 140, 1),
			new CarInformation(5, "绿色风暴", 27, 9, 24, 10, 20, 33, 160, 1),
			new CarInformation(6, "红色风暴", 30, 9, 25, 10, 20, 36, 170, 1),
			new CarInformation(7, "黄色风暴", 33, 9, 26, 10, 20, 40, 180, 1),
			new CarInformation(8, "紫色风暴", 36, 10, 28, 10, 20, 45, 190, 1),
			new CarInformation(9, "橙色风暴", 40, 10, 30, 10, 20, 50, 200, 1)
	};
		
		

/// <summary>
/// Every field initializer above is overwritten here.
/// </summary>
public	 CarInformation (int carId, string name, int maxSpeed, int jumpVelocity, int acceleration, int rotateForce, int speedUpSpeed, int nitrogenAddSpeed, int gasCapacity, int gasCost)
		{
				m_carId = carId;
				m_name = name;
				m_maxSpeed = maxSpeed;
				m_jumpVelocity = jumpVelocity;
				m_acceleration = acceleration;
				m_rotateForce = rotateForce;
				m_speedUpSpeed = speedUpSpeed;
				m_nitrogenAddSpeed = nitrogenAddSpeed;
				m_gasCapacity = gasCapacity;
				m_gasCost = gasCost;
		}
}

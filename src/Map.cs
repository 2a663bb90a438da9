/*
 * Fills one ground segment with coins, obstacles and a gas pickup when it starts, and destroys
 * what it spawned when it is disabled. Placement samples the segment every 2 units and finds the
 * ground height with GetHeight, which bisects the length of a downward ray. A static last-obstacle
 * position is shared by every Map, so obstacles stay at least 20 units apart across segment
 * borders. The map flagged as first only seeds that position and spawns nothing.
 */
using UnityEngine;
using System.Collections;

public class Map : MonoBehaviour 
{
	/// <summary>
	/// Shared by every Map instance, so obstacle spacing carries from one segment into the next.
	/// </summary>
	private static float m_preX;

    private float m_startX;
    private float m_endX;
    private float m_density = 2f;
    private int m_numDensity = 20;
    public float m_coinGenPrecision = 0.2f;
    public float m_coinHeight = 1f;
    public float m_coinHighHeight = 6f;
    public float m_obstacleHighHeight = 6f;
    private ArrayList m_coinList = new ArrayList();
    private ArrayList m_obstacleList = new ArrayList();
    private ArrayList m_gasList = new ArrayList();
    private float m_obstacleDelta = 20f;

    public bool m_isFirstMap;

    // Use this for initialization
    void Start() 
    {

        // initialize
        if (m_isFirstMap)
        {
            // m_startX is still 0 here, so the first map seeds the spacing from x = 0.
            m_preX = m_startX;
            return;
        }

        // generate new map
        m_startX = transform.position.x - renderer.bounds.size.x / 2f - 1f;
        m_endX = transform.position.x + renderer.bounds.size.x / 2f - 1f;
        float curX = m_startX;
        while (curX < m_endX)
        {
            // Generate barrier or coin
            int prob = UnityEngine.Random.Range(0, m_numDensity);
            // prob runs from 0 to 19, so an obstacle is tried one time in twenty (prob 0), and
            // only when at least 20 units past the last one. A blocked 0, like 5, 10 or 15, gives
            // a coin instead.
            if (prob % 20 == 0 && curX - m_preX > m_obstacleDelta)
            {
                GenerateObstacle(curX);
                m_preX = curX;
            }
            else if (prob % 5 == 0)
                GenerateCoin(curX);

            curX += m_density;
        }

        // Each segment gets one gas pickup at its left end, tracked so that OnDisable removes it.
        Transform gas = (Transform)Instantiate(GameManager.Instance.m_gasPrefab, new Vector3(m_startX, GetHeight(m_startX) + m_coinHeight, 0), Quaternion.identity);
        m_gasList.Add(gas);

    }

    public void ClearAllObstacles()
    {
        while (m_obstacleList.Count > 0)
        {
            Transform t = (Transform)m_obstacleList[0];
            m_obstacleList.Remove(t);
            // The Unity null check skips items already destroyed elsewhere, such as coins that
            // were picked up.
            if (t)
                Destroy(t.gameObject);
        }
    }

    void OnDisable()
    {

        // destroy all the remaining coins
        while (m_coinList.Count > 0)
        {
            Transform t = (Transform)m_coinList[0];
            m_coinList.Remove(t);
            if (t)
                Destroy(t.gameObject);
        }

        while (m_gasList.Count > 0)
        {
            Transform t = (Transform)m_gasList[0];
            m_gasList.Remove(t);
            if (t)
                Destroy(t.gameObject);
        }

        while (m_obstacleList.Count > 0)
        {
            Transform t = (Transform)m_obstacleList[0];
            m_obstacleList.Remove(t);
            if (t)
                Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Casts down from y = 100 and bisects the ray length between a hitting value and a missing
    /// value until the gap is no larger than m_coinGenPrecision. With ground at y = 30, the lengths
    /// tried go 200 hit, 100 hit, 50 miss, 75 hit, 62.5 miss and so on toward 70, returning about
    /// 30. If the first 200-unit ray misses, interval becomes 0 and the result is -100.
    /// </summary>
    float GetHeight(float x)
    {
        float interval = 1f;    // end when fell into the interval
        float leftBorder = 200; // left border of interval
        float rightBorder = 0;  // right border of interval
        float lastFailed = 200; // last failed initial left border

        Vector2 rayPos = new Vector2(x, 100);
        Vector2 rayDir = new Vector2(0, -1);

        while (interval > m_coinGenPrecision)
        {
            bool success = Physics2D.Raycast(rayPos, rayDir, leftBorder);
            if (success)
            {
                interval = leftBorder - rightBorder;
                lastFailed = leftBorder;
                leftBorder = (leftBorder + rightBorder) / 2;
            }
            else
            {
                interval = lastFailed - leftBorder;
                rightBorder = leftBorder;
                leftBorder = (leftBorder + lastFailed) / 2;
            }
        }

        return rayPos.y - leftBorder;
    }

    void GenerateCoin(float x)
    {
        Transform coin = (Transform)Instantiate(GameManager.Instance.m_coinPrefab, new Vector3(x, GetHeight(x) + m_coinHeight, 0), Quaternion.identity);

        m_coinList.Add(coin);
    }

    void GenerateObstacle(float x)
    {
        // Half the obstacles are raised to m_obstacleHighHeight above the ground; the rest sit at
        // m_coinHeight.
        int high = UnityEngine.Random.Range(0, 10) % 2;
        Transform obst = (Transform)Instantiate(GameManager.Instance.m_obstaclePrefab, 
            new Vector3(x, GetHeight(x) + (high > 0 ? m_obstacleHighHeight : m_coinHeight), 0),
            Quaternion.identity);

        m_obstacleList.Add(obst);
    }

    // Update is called once per frame
    void Update()
    {
    }
}

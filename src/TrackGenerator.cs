/*
 * Builds an endless track of rows, each a run of straight tiles followed by a corner that turns 90
 * degrees. directions holds the heading of the current row and of the rows ahead, rows holds the
 * placed rows oldest first, and currentPos is where the next row begins. CornerPassed advances
 * this by one row and recycles old rows into the pools, so tiles are reused and instantiated only
 * when a pool runs short.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackGenerator : MonoBehaviour
{
    [Header("Settings")]
    int rowsToSpawn = 3;
    public float tileSize = 10.5f;
    public int minRowLength, maxRowLength;

    [Header("Track tiles")]
    public GameObject[] straight;
    public GameObject leftCorner;

    List<GameObject> straightPool;
    List<GameObject> cornerPool = new List<GameObject>();

    List<Vector3> directions;
    List<Row> rows = new List<Row>();
    public Vector3 currentPos;

    public Vector3 GetDirections(int index)
    {
        return directions[index];
    }

    void Awake()
    {
        if (straight == null)
        {
            Debug.Log("Straight tiles array is not populated (in TrackGenerator)");
        }
        if (leftCorner == null)
        {
            Debug.Log("LeftCorner track tile is not assigned to TrackGenerator");            
        }
        PrepareDirections();        
        CacheStraightTiles();       
        InitializeTrack();
    }

    /// <summary>
    /// Starts facing forward and chains random turns, so 3 rows give 4 headings, each a quarter
    /// turn from the one before.
    /// </summary>
    void PrepareDirections()
    {
        int totalRows = rowsToSpawn + 1; // +1 for the current row
        directions = new List<Vector3>(totalRows);
        directions.Add(Vector3.forward);

        for (int i = 1; i < totalRows; i++)
            directions.Add(GetNextDirection(directions[i - 1]));
    }

    Vector3 GetNextDirection(Vector3 lastDirection)
    {
        // The int overload excludes the top, so this yields 0 or 1, mapped to -1 or 1 for a
        // quarter turn either way about the up axis.
        float dir = Random.Range(0, 2) * 2 - 1;
        return Quaternion.AngleAxis(90f * dir, Vector3.up) * lastDirection;
    }

    void UpdateDirections()
    {
        directions.RemoveAt(0);
        directions.Add(GetNextDirection(directions[directions.Count - 1]));
    }

    void CacheStraightTiles()
    {
        cornerPool = new List<GameObject>();
        straightPool = new List<GameObject>(maxRowLength);
        for (int i = 0; i < maxRowLength; i++)
        {
            GameObject go = Instantiate(straight[Random.Range(0, straight.Length)]);
            go.SetActive(false);
            straightPool.Add(go);
        }
    }

    void InitializeTrack()
    {
        // Starting one tile behind the origin puts the first straight tile at the origin, because
        // PlaceRow steps before it places; with tileSize 10.5 the start is (0, 0, -10.5).
        currentPos = directions[0] * -tileSize;
        for (int i = 0; i < rowsToSpawn; i++)
        {
            GenerateNextRow(directions[i], directions[i + 1]);

        }
    }

    void DeleteLastRow()
    {
        rows[0].BackToPool(ref straightPool, ref cornerPool);
        rows[0] = null;
        rows.RemoveAt(0);        
    }
    
    void GenerateNextRow(Vector3 currDirection, Vector3 nextDirection)
    {        
       
        // The y of the cross product gives the turn side. right is true when it is negative, and
        // PlaceRow then leaves the corner unmirrored; a zero cross, for parallel headings, places
        // no corner.
        float cross = Vector3.Cross(currDirection, nextDirection).y;
        bool right = Mathf.Sign(cross) < 0f;

        Row row = new Row();

        row.currDir = currDirection;
        row.nextDir = nextDirection;   

        //Corner
        if (cross != 0)
        {
            if (cornerPool.Count >= 1)
            {
                row.cornerPart = cornerPool[0];
                cornerPool.RemoveAt(0);
            }                
            else
            {
                GameObject corner = Instantiate(leftCorner);
                corner.SetActive(false);
                row.cornerPart = corner;
            }
        }

        //Straight
        int length = Random.Range(minRowLength, maxRowLength);

        if (length <= straightPool.Count)
        {
            row.activeParts = new List<GameObject>(length);
            for (int i = 0; i < length; i++ )
            {
                row.activeParts.Add(straightPool[i]);
            }                
            straightPool.RemoveRange(0, length);
        }
        else
        {
            row.activeParts = new List<GameObject>(straightPool);
            int extra = length - straightPool.Count;
            straightPool.Clear();
            for (int i = 0; i < extra;i++)
            {
                GameObject go = Instantiate(straight[Random.Range(0, straight.Length)]);
                go.SetActive(false);
                row.activeParts.Add(go);
            }
        }
        currentPos = row.PlaceRow(currentPos, tileSize, right);

        rows.Add(row);
    }
    
    public void CornerPassed()
    {
        GameManager.instance.CornerPassed();
        if (GameManager.instance.GetCorners > 1)
        {
            DeleteLastRow();
        }
        UpdateDirections();
        // The new row takes the last two headings, so it starts in the direction the previous
        // row's nextDir pointed.
        GenerateNextRow(directions[directions.Count - 2], directions[directions.Count - 1]);
    }

    public Vector3 GetRowStartPosition(int index)
    {
        return rows[index].cornerPart.transform.position;
    }
}



class Row
{
    public Vector3 currDir, nextDir;
    public List<GameObject> activeParts;
    public GameObject cornerPart;

    public void BackToPool(ref List<GameObject> pool, ref List<GameObject> cornerPool)
    {
        for (int i = 0; i < activeParts.Count; i++)
        {
            activeParts[i].SetActive(false);
            pool.Add(activeParts[i]);
        }
        activeParts.Clear();
        if (cornerPart != null)
        {
            cornerPart.SetActive(false);
            cornerPool.Add(cornerPart);
            cornerPart = null;
        }
    }

    /// <summary>
    /// Steps one tile before each placement and one more for the corner, then returns the corner
    /// position as the next row's start. With size 10.5 and two tiles, they land 10.5 and 21 along
    /// currDir and the corner lands at 31.5.
    /// </summary>
    public Vector3 PlaceRow(Vector3 currPos, float size, bool right)
    {      
        Quaternion rot = Quaternion.LookRotation(currDir, Vector3.up);
        
        for (int i = 0; i < activeParts.Count;i++)
        {
            currPos += currDir * size;           
            activeParts[i].transform.position = currPos;
            activeParts[i].transform.rotation = rot;            
            activeParts[i].SetActive(true);
        }

        currPos += currDir * size;
        if (cornerPart != null)
        {
            cornerPart.transform.localScale = new Vector3(right ? 1 : -1, cornerPart.transform.localScale.y, cornerPart.transform.localScale.z);
            cornerPart.transform.position = currPos;
            cornerPart.transform.rotation = Quaternion.LookRotation(currDir, Vector3.up);
            cornerPart.SetActive(true);
        }        
                
        return currPos;  
        
        
    }

    


}

/*
 * Draws an arrow from a chain of nodes that swings up and down. Start builds the chain: nodeObject
 * first, clones of it under the same parent in the middle, and endObject last. Update moves
 * _height back and forth between 0 and 1, aims arrowVector from it, and spaces the nodes evenly
 * along that vector, all turned to its angle.
 */
using UnityEngine;

public class CLionArrow : MonoBehaviour
{
    const float boundary = 2.7f;
    public GameObject nodeObject;
    public GameObject endObject;
    public int nodeCount = 5;
    public float width;
    public float velocity;
    private Vector3 _arrowVector;

    public Vector3 arrowVector{
        get { return _arrowVector; }
    }

    private float _height;
    private GameObject[] _nodes;
	// Use this for initialization
	void Start () 
    {
        // With nodeCount 5, slot 0 is nodeObject, slots 1 to 3 are clones and slot 4 is endObject.
        _nodes = new GameObject[nodeCount];
        _nodes[0] = nodeObject;

        for (int i = 1; i < nodeCount - 1; i++)
        {
            _nodes[i] = Instantiate(nodeObject) as GameObject;
            _nodes[i].transform.parent = nodeObject.transform.parent;    
        }
        _nodes[nodeCount - 1] = endObject;
	}

    bool isUp = true;
	// Update is called once per frame
	void Update () 
    {
        // Bounces at each end, so a full sweep takes 2 / velocity seconds.
        if (isUp)
        {
            _height += Time.deltaTime * velocity;

            if (_height > 1f)
            {
                isUp = false;
                _height = 1f;
            }
        }
        else
        {
            _height -= Time.deltaTime * velocity;
            if (_height < 0)
            {
                isUp = true;
                _height = 0;
            }
        }

        // The height is shifted by the object's own y, so the swept range runs from -2.7 to 2.7
        // measured from world y of zero rather than from this object.
        _arrowVector = new Vector3(width, Mathf.Lerp(-boundary - transform.position.y, boundary - transform.position.y, _height));

        // Node i sits at (i+1)/n of the vector, so with width 5 and five nodes the x values are 1,
        // 2, 3, 4 and 5.
        Vector2 direction = _arrowVector / _nodes.Length;

        for (int i = 0; i < _nodes.Length; i++)
        {
            _nodes[i].transform.localPosition = new Vector3(direction.x * (i+1), direction.y * (i+1), 0);

            // Vector3.Angle gives no sign, so the sign of y picks the rotation direction.
            float angle = Vector3.Angle(Vector3.right, _arrowVector.normalized);
            _nodes[i].transform.localRotation = Quaternion.Euler(0, 0, _arrowVector.y > 0 ? angle : -angle);
        }
	}
}

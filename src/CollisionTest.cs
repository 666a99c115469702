/*
 * Moves this object down at 2 units per second. On each frame its box overlaps the Wall layer, it
 * also adds the part of the scroll velocity that lies along the contact normal.
 */
using UnityEngine;

public class CollisionTest : GdMonoBehaviour
{
    private BoxCollider2D boxCol;
    
    void Start()
    {
	    boxCol = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
	    // A cast with zero distance acts as an overlap test at the current position.
	    RaycastHit2D hit = Physics2D.BoxCast(transform.position, boxCol.size, 0, Vector2.up, 0, LayerMask.GetMask("Wall"));
	    if( hit )
	    {
		    Vector2 scroll = -Vector2.up * GameParam.scrollSpeed;
		    float inner = Vector2.Dot(scroll, hit.normal);
		    transform.Translate( hit.normal * inner * Time.deltaTime );
	    }
        transform.Translate(-Vector2.up * 2 * Time.deltaTime);
    }
}

using UnityEngine;

//the editMode is mke the code run in game as well as in editor//

[ExecuteInEditMode]
public class BgScaleToScreenSize : MonoBehaviour
{
    SpriteRenderer sr;
	// Use this for initialization
	void Start ()
    {
        
        Resize();
	}
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Resize();
        } 
	}


    //this function just to resize the background//
    void Resize()
    {
        
        sr = GetComponent<SpriteRenderer>();

        if (sr == null)
            return;

      

        transform.localScale = new Vector3(1, 1, 1);
        // width of the sprite//
        float width = sr.sprite.bounds.size.x;
        //height//
        float height = sr.sprite.bounds.size.y;

        // world height is the orthographic height multiplied 2//
        float worldHeight = Camera.main.orthographicSize * 2.0f;
        // world width relative to the aspect ratio of the device//
        float worldWidth = (worldHeight / Screen.height) * Screen.width;
        // change the sprite scale according to the width of the world which is different for each aspect ratio and the width of the sprite//
        Vector3 tempScaleX = transform.localScale;       
        tempScaleX.x = worldWidth / width;        
        transform.localScale = tempScaleX;        
        // change the sprite scale according to the height of the world which is different for each aspect ratio and the height of the sprite//
        Vector3 tempScaleY = transform.localScale;
        tempScaleY.y = worldHeight / height;
        transform.localScale =  tempScaleY;
         

    }
}

/*
 * Holds one tutorial or rule entry: its id, image URL, active flag and texture once loaded.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

    public UI2DSprite imgTut;
    public string id;
    public string urlImage;
    public int acitve;
    public Texture2D imageTexture;
    
    public Tutorial(string id, string image, int active)
    {
        this.id = id;
        this.urlImage = image;
        this.acitve = active;
    }

    void OnEnable()
    {
        
    }
}

// Stand-in for NGUI's controls (UIInput, UIToggle, UISlider, UIButton, UIButtonMessage).
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIButton : MonoBehaviour
{
    string normal;

    // the button in its normal state shows this sprite on its own UISprite
    public string normalSprite
    {
        get { return normal; }
        set { normal = value; GetComponent<UISprite>().spriteName = value; }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    // a tap sends functionName to target (or this object) with this button's GameObject
    void OnClick()
    {
        if (!string.IsNullOrEmpty(functionName)) (target != null ? target : gameObject).SendMessage(functionName, gameObject);
    }
}

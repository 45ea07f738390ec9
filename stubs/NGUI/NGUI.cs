// Small replacement for the NGUI members these scripts call: widgets hold what the scripts set,
// and a button holds what its click does, for the host to carry out.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = new(1, 1, 1, 1);
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public State state;
}

public class UIButton : UIButtonColor
{
    /// <summary>What a click on the button does.</summary>
    public Action onClick;

    public void SetState(State state, bool immediate) => this.state = state;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

/*
 * Makes a horizontal NGUI scroll panel snap to one of four pages. On mouse release, the panel's x
 * at press time is compared with its current x to step the page index. In every frame while the
 * button is up, the panel eases toward that page.
 */
using UnityEngine;

public class ChangeScrollView : MonoBehaviour {

    enum NowShow
    {
        pic1 = 0,
        pic2 = 1,
        pic3 = 2,
        pic4 = 3
    }

    private bool isButtonDown = false;
    private float translateX = 0f;
    private float mouseDownPostionX = 0;
    private NowShow show;

	// Use this for initialization
	void Start () {
        // The page width is the grid's cell width, and UpdatePic relies on it for every snap
        // target.
        translateX = transform.FindChild("Grid").GetComponent<UIGrid>().cellWidth;
	}
	
	// Update is called once per frame
	void Update () {

        if (!isButtonDown && Input.GetMouseButtonDown(0))
        {
            isButtonDown = true;
            mouseDownPostionX = transform.localPosition.x;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A drag to the right, where x grew, moves back a page. If x is unchanged, the page
            // stays the same.
            if (mouseDownPostionX < transform.localPosition.x)
            {
                ShowRight();
            }
            else if (mouseDownPostionX > transform.localPosition.x)
            {
                ShowLeft();
            }
            isButtonDown = false;
        }
        if (!isButtonDown)
        {
            UpdatePic();
        }
	}

    private void UpdatePic()
    {
        var index = (int)show;
        // For example, with cellWidth 300 and page pic3 (index 2), the target is -600. Each frame
        // covers 15×deltaTime of the remaining distance.
        float x = Mathf.Lerp(transform.localPosition.x, -translateX * index, Time.deltaTime * 15f);
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        // Offsetting the clip by -x keeps the clipping window fixed on screen while the content
        // slides.
        GetComponent<UIPanel>().clipOffset = new Vector2(-x, GetComponent<UIPanel>().clipOffset.y);
    }

    private void ShowRight()
    {
        // The index is clamped at pic1 here and at pic4 in ShowLeft.
        if (show!=NowShow.pic1)
        {
            show--;
        }
    }

    private void ShowLeft()
    {
        if (show!=NowShow.pic4)
        {
            show++;
        }
    }
}

/*
 * Rebuilds the rows of a recycled block: in each child row not tagged NoReset it removes event
 * trees, reactivates the plain cells, swaps some of them for random event-tree prefabs more often
 * at higher scores, and gives the plain cells a random yaw. Runs in Start and on each ResetSteps
 * message from GeometryMove.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;

public class ResetBlock : MonoBehaviour
{

    [SerializeField]
    public GameObject GameCtrlObj;
    [SerializeField]
    public List<GameObject> EventTrees = new List<GameObject>();
    int ScoreValue;
    GameController GameCtrl;

    // Use this for initialization
    void Start()
    {
        GameCtrl = GameCtrlObj.GetComponent<GameController>();
        ResetSteps();
    }

    //会被GeometryDynamic调用
    public void ResetSteps()
    {
        foreach (Transform tran in transform)
        {
            if (tran.tag == "NoReset")
            {
                continue;
            }
            foreach (Transform cell in tran)
            {
                if (cell.tag == "EventTree")
                {
                    // Destroy takes effect at the end of the frame, so these cells are still
                    // enumerated below, where ReplaceTree and the rotation loop skip them by tag.
                    Destroy(cell.gameObject);
                }
                else
                {
                    cell.gameObject.SetActive(true);
                }
            }


            foreach (Transform cell in tran)
            {
                //由GameController传入分数
                ScoreValue = GameCtrl.GetScore();
                int count = EventTrees.Count;
                // EventTrees must not be empty, since an empty list makes this index throw.
                ReplaceTree(tran, ScoreValue, cell.gameObject, EventTrees[UnityEngine.Random.Range(0, count)]);
            }

            //随机旋转
            foreach (Transform cell in tran)
            {
                if (cell.tag == "EventTree")
                {
                    continue;
                }
                else
                {
                    cell.Rotate(new Vector3(0, UnityEngine.Random.Range(0, 360), 0), Space.Self);
                }
                
            }
        }
    }

    //根据分数替换红绿树
    void ReplaceTree(Transform parent, int Score, GameObject SourceTree, GameObject TargetTree)
    {
        if (SourceTree.tag == "EventTree")
        {
            return;
        }

        // Integer Random.Range returns 0 to 39, so a score of 10 swaps a tree one time in four and
        // a score of 40 or more always swaps it.
        if (Score > UnityEngine.Random.Range(0, 40))
        {
            SourceTree.SetActive(false);
            GameObject Cell = GameObject.Instantiate(TargetTree);

            Cell.transform.position = SourceTree.transform.position;
            
            Cell.transform.parent = parent;
        }
    }
}

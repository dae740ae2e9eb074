/*
 * Traces a path as a coroutine, moving this object to each path Transform in turn and pausing
 * waittime seconds after each. Each point is added to the current Line made from LinePrefab, and a
 * new Line is started at each turning index, so every straight stretch is its own Line object.
 * After the last point it waits 0.5 s, optionally destroys every Line it has made, and resets its
 * counters. The counters are instance fields, so two DrowLineAI runs on one component at the same
 * time would share them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BranoNex
{
    /// <summary>
    /// 通过路径画线
    /// </summary>
    /// 
    public class Paintbrush : MonoBehaviour
    {
        public GameObject movestar;        //鼠标划过的
        public GameObject LinePrefab;      //画出的线
        private Line line;                 //给物体上的线做引用
        private int i_TurningPoint = 0;    //当前转的弯
        private int i_pathIndex = 0;       //当前到的点
        

        /// <summary>
        /// Lines kept after a run with b_delete false stay in this list, so a later run with
        /// b_delete true destroys them as well.
        /// </summary>
        private List<Line> CurLines =   new List<Line> ();

        public void SetMoveStarState(bool _b)
        {
            movestar.SetActive(_b);
        }

        public IEnumerator DrowLineAI(
            Transform[] curPath,
            int[] curTurningPoint,
            float waittime = 0.04f,
            bool b_delete = true,
            int _order = 0)  //当前路径信息, ,当前路线转弯信息
        {
            line = Instantiate(LinePrefab).GetComponent<Line>();                  //实例化一个线条
            CurLines.Add(line);
            line.Init(0.4f, _order);                                              //初始化一个线条
            while (true)
            {
                line.AddLinePosition(curPath[i_pathIndex].position);              //给线条加点,把越来越多的点添加到一个list里
                transform.position = curPath[i_pathIndex].position;               //让画笔的物体移动
                yield return new WaitForSeconds(waittime);                          //等一个时间
                // curTurningPoint must be non-empty and list path indices in ascending order.
                // i_TurningPoint stops at the last entry, so after the final turn no more lines
                // are started. The corner point is added to the earlier line, and the new line
                // begins with the next point.
                if (i_pathIndex == curTurningPoint[i_TurningPoint])                //看看啥时候转弯
                {
                    if (i_TurningPoint < curTurningPoint.Length - 1)
                    {
                        i_TurningPoint++;                                   //计数器
                    }
                    // No new line is made when the turn is the final path point, which would
                    // otherwise leave a line with no points.
                    if (i_pathIndex != curPath.Length - 1)
                    {
                        line = Instantiate(LinePrefab).GetComponent<Line>();           //实例化一个线条              //换方向
                        CurLines.Add(line);
                        line.Init(0.4f, _order);                            //初始化一个线条
                    }
                }
                i_pathIndex++;
                if (i_pathIndex == curPath.Length)                           //所有点加完后，停下
                {
                    break;
                }
            }
            yield return new WaitForSeconds(0.5f);

            if (b_delete)
            {
                while (CurLines.Count > 0)
                {
                    Destroy(CurLines[0].gameObject);
                    CurLines.RemoveAt(0);
                }
            }
            // The counters are reset only when the coroutine runs to its end. That reset is what
            // lets the next call start again from the first path point.
            i_pathIndex = 0;
            i_TurningPoint = 0;
        }
        public void SetActive(bool _active)
        {
            gameObject.SetActive(_active);
        }
    }

}

/*
 * Moves the object back and forth along local Y (direction 0) or local X (direction 1), between
 * its start position and a point range away, at moveSpeed units per second.
 */
using UnityEngine;

namespace BranoNex
{
    public class LoopMoveSelf : MonoBehaviour
    {
        /// <summary>
        /// 速度
        /// </summary>
        public float moveSpeed;
        /// <summary>
        /// 位移范围
        /// </summary>
        public float range;   
        /// <summary>
        /// 0前后 1左右
        /// </summary>
        public float direction;

        /// <summary>
        /// 最终的目的位置
        /// </summary>
        private Vector2 destPose;
        /// <summary>
        /// 偏移量
        /// </summary>
        Vector2 vector;

        void Start()
        {
            // Zero counts as unset: range defaults to 0.5 and speed to a random value from 0.5 to
            // 1. A direction other than 0 or 1 leaves the offset at zero, so the object stays
            // where it is.
            if (range == 0)
                range = 0.5f;            
            if (moveSpeed == 0)
                moveSpeed = Random.Range(0.5f, 1f);

            //接收物体所处的空间方位，为偏移赋值
            if (direction == 0)
                vector = new Vector2(0, range); //Y轴
            else if (direction == 1)
                vector = new Vector2(range, 0);  //X轴
            //获取当前位置，移动到目的地
            destPose = (Vector2)transform.localPosition + vector;
        }
        void Update()
        {
            //当自己位置与目的地位置一样时，返回（从自己位置加偏移量到目的地，或从目的地减偏移量返回到自己位置）
            if ((Vector2)transform.localPosition == destPose)
            {
                // Example: start (2,3), range 0.5 and direction 0 give a first target of (2,3.5),
                // then (2,3) again. MoveTowards lands exactly on the target, so the equality test
                // is met.
                vector = -vector;   //在返回时偏移量往反方向变化
                destPose += vector; //当被调用时偏移量再去修正这个位置，保持每次都移动这个偏移量大小
            }
            //保持移动
            gameObject.transform.localPosition = Vector2.MoveTowards(transform.localPosition, destPose, moveSpeed * Time.deltaTime);
        }
    }
}

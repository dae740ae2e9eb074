/*
 * Groups static Unity helpers: single-axis setters for Transform, lenient string/char to int
 * parsing, SpriteRenderer colour setters, per-frame animation coroutines, distinct random
 * integers, array shuffles and in-place int sorts. Each axis setter rebuilds a whole Vector3 and
 * carries over the axes it does not change. The IEnumerator methods only advance when a caller
 * runs them, typically through StartCoroutine, and they step once per frame. The two shuffles use
 * GetRandoms to pick their swap pairs, and both PlayParticle overloads place the particle system
 * before playing it. In Sort_bubble and sort_bubble the comparison returning true means "swap
 * these two"; in sort_select, sort_insert and sort_quick it means "the first argument goes before
 * the second".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



namespace BranoNex
{
    public static class MyExtension
    {

        /// <summary>
        /// 私有扩展方法     改变position.x
        /// </summary>
        /// <param name="trans"></param>
        public static void SetPositionX(this Transform trans, float x = 0)
        {
            // The whole vector is reassigned because Transform.position returns a struct copy, so
            // assigning to position.x directly does not compile; the same pattern is used by every
            // setter below.
            trans.position = new Vector3(x, trans.position.y, trans.position.z);
        }
        /// <summary>
        /// 私有扩展方法     改变position.y
        /// </summary>
        /// <param name="trans"></param>
        public static void SetPositionY(this Transform trans, float y = 0)
        {
            trans.position = new Vector3(trans.position.x, y, trans.position.z);
        }
        /// <summary>
        /// 私有扩展方法     改变position.z
        /// </summary>
        /// <param name="trans"></param>
        public static void SetPositionZ(this Transform trans, float z = 0)
        {
            trans.position = new Vector3(trans.position.x, trans.position.y, z);
        }

        /// <summary>
        /// z is kept, and x and y default to 0, so calling it with no arguments moves the object
        /// onto the world origin in the XY plane at its current depth.
        /// </summary>
        public static void SetPositionXY(this Transform trans, float x = 0, float y = 0)
        {
            trans.position = new Vector3(x, y, trans.position.z);
        }



        /// <summary>
        /// 私有扩展方法     改变localPosition.x
        /// </summary>
        public static void SetLocalPositionX(this Transform trans, float x = 0)
        {
            trans.localPosition = new Vector3(x, trans.localPosition.y, trans.localPosition.z);
        }
        /// <summary>
        /// 私有扩展方法     改变localPosition.y
        /// </summary>
        public static void SetLocalPositionY(this Transform trans, float y = 0)
        {
            trans.localPosition = new Vector3(trans.localPosition.x, y, trans.localPosition.z);
        }
        /// <summary>
        /// 私有扩展方法     改变localPosition.z
        /// </summary>
        public static void SetLocalPositionZ(this Transform trans, float z = 0)
        {
            trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, z);
        }
        /// <summary>
        /// 私有扩展方法     改变localPosition.XY
        /// </summary>
        public static void SetLocalPositionXY(this Transform trans, float x = 0, float y = 0)
        {
            trans.localPosition = new Vector3(x, y, trans.localPosition.z);
        }



        /// <summary>
        /// 私有扩展方法     改变localScale.x
        /// </summary>
        public static void SetLocalScaleX(this Transform trans, float x = 1)
        {
            // The scale setters default to 1 rather than 0, so a call with no argument restores
            // unit scale on that axis instead of flattening the object.
            trans.localScale = new Vector3(x, trans.localScale.y, trans.localScale.z);
        }
        /// <summary>
        /// 私有扩展方法     改变localScale.y
        /// </summary>
        public static void SetLocalScaleY(this Transform trans, float y = 1)
        {
            trans.localScale = new Vector3(trans.localScale.x, y, trans.localScale.z);
        }
        /// <summary>
        /// 私有扩展方法     改变localScale.z
        /// </summary>
        public static void SetLocalScaleZ(this Transform trans, float z = 1)
        {
            trans.localScale = new Vector3(trans.localScale.x, trans.localScale.y, z);
        }
        /// <summary>
        /// 私有扩展方法     改变localScale.XY
        /// </summary>
        public static void SetLocalScaleXY(this Transform trans, float x = 1, float y = 1)
        {
            trans.localScale = new Vector3(x, y, trans.localScale.z);
        }


        /// <summary>
        /// 私有扩展方法     改变 localEulerAngles.X
        /// </summary>
        public static void SetlocalEulerAnglesX(this Transform trans, float angleX = 0)
        {
            // The two axes that are left alone are read back from the current rotation, so they
            // come as Unity's normalised Euler values and may differ from the numbers last
            // written, while describing the same rotation.
            trans.localEulerAngles = new Vector3(angleX, trans.localEulerAngles.y, trans.localEulerAngles.z);
        }
        /// <summary>
        /// 私有扩展方法     改变 localEulerAngles.Y
        /// </summary>
        public static void SetlocalEulerAnglesY(this Transform trans, float angleY = 0)
        {
            trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, angleY, trans.localEulerAngles.z);
        }
        /// <summary>
        /// 私有扩展方法     改变 localEulerAngles.z
        /// </summary>
        public static void SetlocalEulerAnglesZ(this Transform trans, float angleZ = 0)
        {
            trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, trans.localEulerAngles.y, angleZ);
        }
        /// <summary>
        /// 私有扩展方法     改变欧拉角 eulerAngles.x]
        /// </summary>
        public static void SetEulerAnglesX(this Transform trans, float angleX = 0)
        {
            // Works in world space via eulerAngles, unlike the localEulerAngles setters above, so
            // a parent's rotation affects what the kept axes read back as.
            trans.eulerAngles = new Vector3(angleX, trans.eulerAngles.y, trans.eulerAngles.z);
        }
        /// <summary>
        /// 私有扩展方法    改变欧拉角 eulerAngles.y
        /// </summary>
        public static void SetEulerAnglesY(this Transform trans, float angleY = 0)
        {
            trans.eulerAngles = new Vector3(trans.eulerAngles.x, angleY, trans.eulerAngles.z);

        }
        /// <summary>
        /// 私有扩展方法     改变欧拉角 eulerAngles.z
        /// </summary>
        public static void SetEulerAnglesZ(this Transform trans, float angleZ = 0)
        {
            trans.eulerAngles = new Vector3(trans.eulerAngles.x, trans.eulerAngles.y, angleZ);
        }


        /// <summary>
        /// 私有扩展方法      string 转换 int
        /// </summary>

        public static int GetInt(this string str)
        {
            // Any parse failure, including null, non-numeric text or overflow, is caught and
            // logged, and 0 is returned. "42" gives 42, while "4.2" gives 0 plus an error log, so
            // a result of 0 alone cannot tell a real zero from a failure.
            int tmp = 0;
            try
            {
                tmp = int.Parse(str);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "string[" + str + "]");
            }
            return tmp;
        }
        /// <summary>
        /// 私有扩展方法      char 转换 int
        /// </summary>
        public static int GetInt(this char c)
        {
            int tmp = 0;
            try
            {
                // The char is wrapped in a one-character string so int.Parse can handle it: '7'
                // gives 7, and 'a' logs an error and gives 0.
                string temp = new String(c, 1);
                tmp = int.Parse(temp);

            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "char[" + c + "]");
            }
            return tmp;
        }


        /// <summary>
        /// 私有扩展方法      获取字符串最后一个字符
        /// </summary>
        public static char GetLastIndexofStr(this string Str)
        {
            // An empty string gives index -1 here and throws; the method does not guard against
            // it.
            return Str[Str.Length - 1];
        }



        public static void ReName(this UnityEngine.Object obj, string _name)
        {
            obj.name = _name;
        }


        /// <summary>
        ///私有扩展方法 设置颜色透明度
        /// </summary>
        public static void SetColorAlpha(this SpriteRenderer this_color, float _a = 1)
        {
            // Out-of-range alpha is clamped rather than rejected: 1.5 becomes 1 and -0.2 becomes
            // 0. The r, g and b values of the current colour are kept.
            if (_a > 1)
            {
                _a = 1.0f;
            }
            else if (_a < 0)
            {
                _a = 0.0f;
            }

            this_color.color = new Color(this_color.color.r, this_color.color.g, this_color.color.b, _a);
        }
        /// <summary>
        ///私有扩展方法 设置颜色
        /// </summary>
        public static void SetColor(this SpriteRenderer this_color, float _r = 1, float _g = 1, float _b = 1, float _a = 1)
        {

            // Each channel is clamped to [0,1] on its own and the whole colour is replaced, so
            // calling with all defaults gives opaque white.
            if (_r > 1)
            {
                _r = 1.0f;
            }
            else if (_r < 0)
            {
                _r = 0.0f;
            }
            if (_g > 1)
            {
                _g = 1.0f;
            }
            else if (_g < 0)
            {
                _g = 0.0f;
            }
            if (_b > 1)
            {
                _b = 1.0f;
            }
            else if (_b < 0)
            {
                _b = 0.0f;
            }
            if (_a > 1)
            {
                _a = 1.0f;
            }
            else if (_a < 0)
            {
                _a = 0.0f;
            }


            this_color.color = new Color(_r, _g, _b, _a);
        }

        /// <summary>
        /// 私有扩展方法 (信西) 让transform 移动到 target 点
        /// </summary>
        public static IEnumerator MoveTo(this Transform trans, Vector3 target, float moveSpeed, bool b_local = true)
        {

            // b_local selects whether target is compared in local or world space, so it must be
            // given in the matching space. MoveTowards never overshoots and each frame covers
            // moveSpeed * deltaTime units, so the loop ends by landing on target: speed 2 at 60
            // fps covers a distance of 1 in about 30 frames. With moveSpeed 0 the position never
            // changes and the loop does not end.
            if (b_local == true)
            {
                //判断condition(trans.position!=target)
                while (trans.localPosition != target)
                {
                    trans.localPosition = Vector3.MoveTowards(trans.localPosition, target, moveSpeed * Time.deltaTime);
                    yield return 0;
                }
            }
            else
            {
                while (trans.position != target)
                {
                    trans.position = Vector3.MoveTowards(trans.position, target, moveSpeed * Time.deltaTime);
                    yield return 0;

                }

            }

        }
        /// <summary>
        /// 私有扩展方法  旋转到指定方向
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="transTo"></param>
        /// <param name="speed"></param>
        public static IEnumerator RoateTo(this Transform trans, Vector3 transTo, float speed)
        {
            // The goal rotation is computed once from the start position. LookRotation with a
            // fixed forward of world +Z and the offset as "up" turns the object's local Y axis
            // toward transTo in the XY plane, and later movement of either point is not tracked.
            Vector3 curv = transTo - trans.position;
            Quaternion q = Quaternion.LookRotation(Vector3.forward, curv);
            while (trans.rotation != q)
            {
                // Slerp with t = speed * deltaTime covers that fraction of the remaining angle
                // each frame, so the turn slows as it nears the goal. The loop ends once Unity's
                // quaternion comparison treats the two rotations as equal, and a t of 1 or more
                // snaps in one frame.
                trans.rotation = Quaternion.Slerp(trans.rotation, q, speed * Time.deltaTime);
                yield return null;
            }

        }
        /// <summary>
        /// 私有扩展方法  改变物体角度
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="EulerTo"></param>
        /// <param name="speed"></param>
        public static IEnumerator RoateToAngle(this Transform trans, Vector3 EulerTo, float speed)
        {
            // Same eased approach as RoateTo, but the goal is a fixed world rotation built from
            // Euler angles instead of a look direction.
            Quaternion q = Quaternion.Euler(EulerTo);

            while (trans.rotation != q)
            {
                trans.rotation = Quaternion.Slerp(trans.rotation, q, speed * Time.deltaTime);
                yield return null;
            }
        }

        /// <summary>
        /// 私有扩展方法  播放 ParticleSystem
        /// </summary>
        /// <param name="cur_particle"></param>
        public static void PlayParticle(this ParticleSystem cur_particle, Transform pos = null)
        {
            // Unity's overloaded null check also treats a destroyed ParticleSystem as null, so the
            // call quietly does nothing for one.
            if (cur_particle == null)
            {
                return;
            }
            if (pos == null)
            {
                // Getmouspos returns a Vector2, so the particle system is placed at the cursor's x
                // and y with z set to 0.
                cur_particle.transform.position = Getmouspos();
            }
            else
            {
                cur_particle.transform.position = pos.position;
            }
            cur_particle.Play();
        }
        /// <summary>
        /// Same as the overload above, but with an explicit world point, z included, instead of a
        /// Transform or the cursor.
        /// </summary>
        public static void PlayParticle(this ParticleSystem cur_particle, Vector3 pos)
        {
            if (cur_particle == null)
            {
                return;
            }

            cur_particle.transform.position = pos;
            cur_particle.Play();
        }
        /// <summary>
        /// 私有扩展方法   设置颜色渐变
        /// </summary>
        public static IEnumerator SetColorAlphaTo(this SpriteRenderer sp,
            float _alpha, float offtime = 0.4f)
        {
            // The goal alpha is clamped first. Only one of the two loops can run: the first fades
            // down when the current alpha is above the goal, and the second fades up when it is
            // below.
            if (_alpha > 1)
            {
                _alpha = 1.0f;
            }
            else if (_alpha < 0)
            {
                _alpha = 0.0f;
            }
            float f_alpha;
            while (sp.color.a > _alpha)
            {
                // The step is a fixed fraction per frame, not per second, so the fade speed
                // depends on frame rate. From 1 to 0 with offtime 0.4 the alpha goes 0.6, 0.36,
                // 0.216 and so on, and reaches the 0.005 band after about 11 frames.
                f_alpha = Mathf.Lerp(sp.color.a, _alpha, offtime);
                sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, f_alpha);
                // Once the alpha is within the band [goal-0.005, goal+0.005) it is snapped exactly
                // to the goal and the loop breaks without a further yield. Without the snap the
                // Lerp would only approach the goal and the loop condition would hold for a long
                // time.
                if (sp.color.a >= _alpha - 0.005f && sp.color.a < _alpha + 0.005f)
                {
                    sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, _alpha);
                    break;
                }
                yield return null;
            }

            while (sp.color.a < _alpha)
            {
                f_alpha = Mathf.Lerp(sp.color.a, _alpha, offtime);
                sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, f_alpha);
                if (sp.color.a >= _alpha - 0.005f && sp.color.a < _alpha + 0.005f)
                {
                    sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, _alpha);
                    break;
                }
                yield return null;
            }



        }
        /// <summary>
        /// 私有扩展方法   血条平滑渐变
        /// </summary>
        public static IEnumerator FillAmountLerp(this Image _blood, float _amount)
        {
            // Eases fillAmount toward _amount by 10% of the remaining gap per frame, growing or
            // shrinking as needed. Going from 1 to 0.5 takes about 59 frames before the gap drops
            // under 0.001 and the value is snapped, after which the loop ends on its next check.
            while (_blood.fillAmount < _amount)
            {
                _blood.fillAmount = Mathf.Lerp(_blood.fillAmount, _amount, 0.1f);
                if (_blood.fillAmount >= _amount - 0.001f && _blood.fillAmount < _amount + 0.001f)
                {
                    _blood.fillAmount = _amount;
                }

                yield return null;

            }
            while (_blood.fillAmount > _amount)
            {
                _blood.fillAmount = Mathf.Lerp(_blood.fillAmount, _amount, 0.1f);
                if (_blood.fillAmount >= _amount - 0.001f && _blood.fillAmount < _amount + 0.001f)
                {
                    _blood.fillAmount = _amount;
                }

                yield return null;

            }


        }

        /// <summary>
        /// Uses Camera.main and drops z, which both PlayParticle overloads rely on when no position
        /// is given.
        /// </summary>
        static private Vector2 Getmouspos()
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            return new Vector2(pos.x, pos.y);
        }

        /// <summary>
        /// 私有扩展方法  抛物线移动动
        /// </summary>
        /// <param name="p_Trans">Trans.</param>
        /// <param name="p_TargetPosition">下落的目标位置.</param>
        /// <param name="p_Time">落下时间.</param>
        /// <param name="p_Gravity">重力数值.</param>
        public static IEnumerator _ParabolicTo(this Transform trans, Vector2 p_TargetPosition,
            float p_Time, float p_Gravity)
        {

            // With the initial vertical velocity set to -g*T/2, ParabolicTime returns 2*|v/g| = T,
            // so the flight lasts p_Time. The arc's offset is 0 at both ends and peaks at -g*T*T/8
            // halfway. For example, g = -10 and T = 1 give a start velocity of 5 and a peak 1.25
            // units above the straight line.
            float l_VerticalVelocity = -p_Gravity * p_Time / 2.0f;
            float l_Time = ParabolicTime(l_VerticalVelocity, p_Gravity);
            float l_Timer = 0;

            float l_PosZ = trans.position.z;
            Vector2 l_oldPos = trans.position;
            while (l_Timer < l_Time)
            {
                l_Timer += Time.deltaTime;
                // The straight-line base moves from the start point to the target in x and y. On
                // the last frame l_Timer can pass l_Time, but Vector2.Lerp clamps t to 1 and
                // ParabolicCurve returns 0, so the object ends exactly on the target at its
                // original z.
                Vector3 l_NewPos = Vector2.Lerp(l_oldPos, p_TargetPosition, l_Timer / l_Time);


                l_NewPos.z = l_PosZ;
                l_NewPos.y += ParabolicCurve(l_VerticalVelocity, p_Gravity, l_Timer);
                trans.position = l_NewPos;
                yield return null;
            }

        }

        /// <summary>
        /// 坐标点的曲线值 
        /// </summary>
        /// <param name="p_Velocity">初速度.</param>
        /// <param name="p_Gravity">Gravity.</param>
        /// <param name="p_TimeLine">当前时间.</param>
        private static float ParabolicCurve(float p_Velocity, float p_Gravity, float p_TimeLine)
        {
            // Past the flight time the offset is forced to 0, so overshooting frames sit on the
            // baseline instead of continuing down the parabola.
            if (p_TimeLine >= ParabolicTime(p_Velocity, p_Gravity))
            {
                return 0;
            }
            else
            {
                float l_Pos = p_Velocity * p_TimeLine + 0.5f * p_Gravity * p_TimeLine * p_TimeLine;
                return l_Pos;
            }
        }
        /// <summary>
        /// 返回总时间.
        /// </summary>
        /// <param name="p_Velocity">初速度.</param>
        /// <param name="p_Gravity">重力加速度.</param>
        private static float ParabolicTime(float p_Velocity, float p_Gravity)
        {
            // When velocity and gravity have the same sign the curve never returns to its start
            // height, so the time is infinite; otherwise it returns the time to rise and come
            // back, 2*|v/g|.
            if (p_Velocity * p_Gravity > 0)
            {
                return Mathf.Infinity;
            }
            else
            {
                float t = Mathf.Abs(p_Velocity / p_Gravity);
                return 2 * t;
            }
        }




        #region

        /// <summary>
        /// 获得随机数
        /// </summary>
        static public int[] GetRandoms(int sum, int min, int max, bool sort = false, params int[] setNum)
        {
            // The setNum values are copied in first, as given and unchecked. The remaining slots
            // are filled with values from Random.Range(min, max), where max is excluded, rejecting
            // any value already present. For the loop to finish, [min, max) must hold enough
            // unused values to fill what is left. For example, GetRandoms(3, 0, 5, true, 2) might
            // give {1, 2, 4}.
            int[] result = new int[sum];
            int index = 0;
            if (setNum == null || setNum.Length == 0)
            {
                index = 0;
            }
            else
            {
                for (int i = 0; i < setNum.Length; i++)
                {
                    result[index++] = setNum[i];
                }
            }

            while (index < sum)
            {
                bool bret = false;
                int rand = UnityEngine.Random.Range(min, max);
                // The scan keeps going after a match, which changes nothing but time. A candidate
                // is accepted only if it differs from every value placed so far.
                for (int i = 0; i < index; i++)
                {
                    if (rand == result[i])
                    {
                        bret = true;
                    }
                }
                if (bret == false)
                {
                    result[index] = rand;
                    index++;
                }
            }
            if (sort == true)
            {
                // An ascending bubble sort, applied only when sort is true; otherwise values keep
                // their draw order, with the setNum values first.
                for (int i = 0; i < result.Length - 1; i++)
                {
                    for (int j = 0; j < result.Length - 1 - i; j++)
                    {
                        if (result[j] > result[j + 1])
                        {
                            int temp = result[j];
                            result[j] = result[j + 1];
                            result[j + 1] = temp;
                        }
                    }
                }
            }

            return result;

        }


        /// <summary>
        /// 获得两个物体的距离平方根 并对比给定的标准数值
        /// </summary>
        /// <param name="thisTrans"></param>
        /// <param name="thatTrans"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool GetSqrMagnitude(this Transform thisTrans, Transform thatTrans, float len = 0.5f)
        {

            // The squared distance is compared straight against len, so len is itself a squared
            // distance: the default 0.5 means the objects are within about 0.707 units of each
            // other.
            if ((thisTrans.position - thatTrans.position).sqrMagnitude <= len)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获得两个物体的距离平方根 
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static float GetSqrMagnitude(Vector3 v1, Vector3 v2)
        {

            // No square root is taken, which keeps it cheap for comparing distances; the caller
            // must compare it against squared values.
            return (v1 - v2).sqrMagnitude;
        }
        /// <summary>
        /// 浮点float型比较相等
        /// </summary>
        /// <param name="f1"></param>
        /// <param name="f2"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static bool GetEqualFloat(float f1, float f2, float precision = 0.0001f)
        {

            // The tolerance is inclusive, so a difference exactly equal to precision still counts
            // as equal.
            if (Mathf.Abs(f1 - f2) <= precision)
            {
                return true;
            }
            return false;

        }


        #endregion

        #region Out_of_order 数组随机


        /// <summary>
        /// 打乱数组
        /// </summary>
        /// <param name="b">是否改变物体位置</param>
        static public void Out_of_order<T>(T[] objsArray, bool b = false) where T : Transform
        {
            // Performs length-1 swaps, each between two distinct random slots from GetRandoms, so
            // arrays of 0 or 1 element are left untouched. When b is true the two objects also
            // trade world positions, so the scene layout shuffles along with the array.
            int _length = objsArray.Length;
            for (int i = 0; i < _length - 1; i++)
            {
                int[] randoms = GetRandoms(2, 0, _length);
                if (b)
                {
                    Vector3 v = objsArray[randoms[0]].transform.position;
                    objsArray[randoms[0]].transform.position = objsArray[randoms[1]].transform.position;
                    objsArray[randoms[1]].transform.position = v;
                }
                var temp = objsArray[randoms[0]];
                objsArray[randoms[0]] = objsArray[randoms[1]];
                objsArray[randoms[1]] = temp;

            }
        }


        public static void Out_of_orderInt32(int[] objsArray)
        {
            int _length = objsArray.Length;
            for (int i = 0; i < _length - 1; i++)
            {
                int[] randoms = GetRandoms(2, 0, _length);
                // Swaps by XOR. This only works because GetRandoms returns two distinct indices:
                // XOR-swapping a slot with itself would set it to 0. For example, 5 and 3 become 6
                // and 3, then 6 and 5, then 3 and 5.
                objsArray[randoms[0]] = objsArray[randoms[0]] ^ objsArray[randoms[1]];
                objsArray[randoms[1]] = objsArray[randoms[0]] ^ objsArray[randoms[1]];
                objsArray[randoms[0]] = objsArray[randoms[0]] ^ objsArray[randoms[1]];
            }
        }
        #endregion

        #region 排序算法

        /// <summary>
        /// 冒泡排序
        /// </summary>
        static public void Sort_bubble(int[] _array, Func<int, int, bool> sort)
        {
            // sort(a, b) returning true swaps them, so (x, y) => x > y sorts ascending. The XOR
            // swap is fine here because j and j+1 are always different slots, even when they hold
            // equal values.
            for (int i = 0; i < _array.Length - 1; i++)
            {
                for (int j = 0; j < _array.Length - 1 - i; j++)
                {
                    if (sort(_array[j], _array[j + 1]) == true)
                    {
                        _array[j] = _array[j] ^ _array[j + 1];
                        _array[j + 1] = _array[j] ^ _array[j + 1];
                        _array[j] = _array[j] ^ _array[j + 1];
                    }

                }

            }
        }
        /// <summary>
        /// 冒泡排序
        /// </summary>
        static public void sort_bubble(int[] _array, int begin, int end, Func<int, int, bool> sort)
        {

            // Covers begin to end inclusive: each pass pushes the element that the comparison puts
            // last into slot i, then the next pass stops one slot earlier.
            for (int i = end; i > begin; --i)
            {
                for (int j = begin; j < i; ++j)
                {
                    if (sort(_array[j], _array[j + 1]) == true)
                    {

                        _array[j] = (_array[j] ^ _array[j + 1]);
                        _array[j + 1] = (_array[j] ^ _array[j + 1]);
                        _array[j] = (_array[j] ^ _array[j + 1]);
                    }

                }

            }

        }

        static public void sort_select(int[] _array, int begin, int end, Func<int, int, bool> sort)
        {

            // Indices run from begin to end inclusive.
            for (int i = begin; i < end; i++)
            {
                // k tracks the slot whose value sort says comes first so far: sort(x, y) true
                // means x goes before y, so (x, y) => x < y gives ascending order.
                int k = i;

                for (int j = k + 1; j <= end; j++)
                {
                    if (sort(_array[j], _array[k]) == true)
                    {
                        k = j;
                    }
                }

                // The guard is required, not just a shortcut: an XOR swap of a slot with itself
                // would zero it.
                if (k != i)
                {
                    _array[k] = (_array[k] ^ _array[i]);
                    _array[i] = (_array[k] ^ _array[i]);
                    _array[k] = (_array[k] ^ _array[i]);
                }
            }
        }

        static public void sort_insert(int[] _array, int begin, int end, Func<int, int, bool> sort)
        {

            // Like sort_select, indices run from begin to end inclusive.
            for (int i = begin + 1; i <= end; i++)
            {
                // Finds the first earlier slot j where sort says _array[i] belongs before
                // _array[j]. If none is found, j ends at i and the element stays put. With a
                // strict comparison such as x < y, equal values keep their order.
                int j = begin;
                for (; j < i; j++)
                {
                    if (sort(_array[i], _array[j]) == true)
                    {
                        break;
                    }
                }
                if (j < i)
                {
                    int temp = _array[i];
                    // Shifts _array[j..i-1] up by one, starting from the top so nothing is
                    // overwritten before it is copied. For example, in [1,3,5,2] with i = 3, j
                    // stops at 1, 5 and 3 move up, and 2 lands at index 1, giving [1,2,3,5].
                    for (int k = i - j, h = 0; h < k; h++)
                    {
                        _array[i - h] = _array[i - 1 - h];
                    }
                    _array[j] = temp;
                }
            }
        }

        static public void sort_quick(int[] _array, int begin, int end, Func<int, int, bool> sort)
        {
            // An empty range returns at once. A one-element range skips the loop and recurses into
            // two empty ranges, which return here.
            if (begin > end)
            {
                return;
            }
            // This is a partition with the pivot at _array[begin], where i marks the last slot
            // holding an element that sort puts before the pivot. For example, [3,1,4,2] with x <
            // y becomes [3,1,2,4] after the loop and [2,1,3,4] after the pivot swap, then recurses
            // on [0..1] and [3..3].
            int i = begin;
            for (int j = begin + 1; j <= end; j++)
            {
                if (sort(_array[j], _array[begin]) == true)
                {
                    i++;
                    if (i != j)
                    {
                        _array[i] = (_array[i] ^ _array[j]);
                        _array[j] = (_array[i] ^ _array[j]);
                        _array[i] = (_array[i] ^ _array[j]);
                    }
                }
            }
            // The pivot moves into slot i, between the two groups. The i != begin check matters
            // because XOR-swapping a slot with itself would zero it.
            if (i != begin)
            {
                _array[i] = (_array[i] ^ _array[begin]);
                _array[begin] = (_array[i] ^ _array[begin]);
                _array[i] = (_array[i] ^ _array[begin]);
            }
            sort_quick(_array, begin, i - 1, sort);
            sort_quick(_array, i + 1, end, sort);
        }

        #endregion
    }
}

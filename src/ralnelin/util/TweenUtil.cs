/*
 * Finds tween components on one GameObject by name and plays, stops or returns them. Each method
 * reads only that object's own components with GetComponents, scans them in order, and acts on the
 * first whose name matches, case-sensitively. The two play helpers skip inactive objects; the
 * getters and the stop-all helper don't check active state. No state is kept between calls.
 */
using System;
using UnityEngine;

namespace ralnelin.util
{
    public class TweenUtil
    {
        /// <summary>
        ///     播放 iTweenEvent 动画
        ///     注意：
        ///     只对一个 GameObject 上的 iTweenEvent 组件进行筛选，即：
        ///     只根据 tweenName 在同一个 GameObject 上查找 iTweenEvent 组件；
        ///     不搜索 GameObject 的子节点的 iTweenEvent 组件；
        /// </summary>
        public static void PlayiTweenEvent(string tweenName, bool play, GameObject go)
        {
            // activeSelf checks only this object's own flag, so an active child under an inactive
            // parent still passes. A null or empty name, a null object or an inactive object makes
            // the call a silent no-op.
            if (!string.IsNullOrEmpty(tweenName) && go != null && go.activeSelf)
            {
                iTweenEvent[] tweens = go.GetComponents<iTweenEvent>();
                if (tweens != null && tweens.Length > 0)
                {
                    for (int i = 0, count = tweens.Length; i < count; i++)
                    {
                        // string.Equals is an ordinal, case-sensitive comparison, so "show" won't
                        // match "Show".
                        if (tweens[i].tweenName.Equals(tweenName))
                        {
                            // The play flag picks between starting and stopping the same matched
                            // component.
                            if (play)
                                tweens[i].Play();
                            else
                                tweens[i].Stop();

                            // Only the first match is affected. With components named "Show",
                            // "Hide" and "Show", asking for "Show" touches only the first one.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     获得对应的  iTweenEvent
        /// </summary>
        public static iTweenEvent GetiTweenEvent(string tweenName, GameObject go)
        {
            // Unlike the play helper, this has no activeSelf check, so lookups also work on
            // inactive objects.
            if (!string.IsNullOrEmpty(tweenName) && null != go)
            {
                iTweenEvent[] tweens = go.GetComponents<iTweenEvent>();
                if (tweens != null && tweens.Length > 0)
                {
                    for (int i = 0, count = tweens.Length; i < count; i++)
                    {
                        if (tweens[i].tweenName.Equals(tweenName))
                            return tweens[i];
                    }
                }
            }

            // Returned for an empty name, a null object, or when no component has that name.
            return null;
        }

        /// <summary>
        ///     停止所有
        /// </summary>
        public static void StopAlliTweenEvents(GameObject go)
        {
            if (go != null)
            {
                iTweenEvent[] tweens = go.GetComponents<iTweenEvent>();
                if (tweens != null && tweens.Length > 0)
                {
                    for (int i = 0, count = tweens.Length; i < count; i++)
                    {
                        // Every iTweenEvent is stopped whatever its name, and the object's active
                        // state isn't checked.
                        tweens[i].Stop();
                    }
                }
            }
        }

        /// <summary>
        ///      播放 UI 动画
        ///
        ///      注意：
        ///      只对一个 GameObject 上的 UITweener 组件进行筛选，即：
        ///      只根据 tweenName 在同一个 GameObject 上查找 UITweener 组件；
        ///      不搜索 GameObject 的子节点的 UITweener 组件；
        /// 
        /// </summary>
        public static void PlayUITweener(string tweenName, bool forward, GameObject go)
        {
            if (!string.IsNullOrEmpty(tweenName) && go != null && go.activeSelf)
            {
                UITweener[] tweens = go.GetComponents<UITweener>();
                if (tweens != null && tweens.Length > 0)
                {
                    for (int i = 0, count = tweens.Length; i < count; i++)
                    {
                        // UITweener exposes its name as TweenName, and matching follows the same
                        // first-match, case-sensitive rule.
                        if (tweens[i].TweenName.Equals(tweenName))
                        {
                            // The forward flag is handed to Play unchanged.
                            tweens[i].Play(forward);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     获得对应的  UITweener
        /// </summary>
        public static UITweener GetUITweener(string tweenName, GameObject go)
        {
            if (!string.IsNullOrEmpty(tweenName) && null != go)
            {
                UITweener[] tweens = go.GetComponents<UITweener>();
                if (tweens != null && tweens.Length > 0)
                {
                    for (int i = 0, count = tweens.Length; i < count; i++)
                    {
                        if (tweens[i].TweenName.Equals(tweenName))
                            return tweens[i];
                    }
                }
            }

            // Returned when the name is empty, the object is null, or nothing matches.
            return null;
        }
    }
}

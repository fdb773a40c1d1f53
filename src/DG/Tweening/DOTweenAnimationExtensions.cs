using DG.Tweening;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        /// <summary>
        /// 检查当前Component类型是否为泛型<code>T</code>的相应类型或者其的子类。
        /// </summary>
        /// <typeparam name="T">对比检查的类型。</typeparam>
        /// <param name="t">当前组件</param>
        /// <returns>为<code>T</code>相应类型或其子类则返回true; <br />反正返回false</returns>
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            // Also true when T is an interface the component implements, and false when t is null.
            return t is T;
        }
    }
}

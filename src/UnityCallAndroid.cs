/*
 * Static helpers that call Android Java classes by fully qualified name through Unity's
 * AndroidJavaClass bridge. Each call opens a fresh class handle and disposes of it once the static
 * method or field access returns.
 */
using UnityEngine;

public class UnityCallAndroid {

    /// <summary>
    /// 带返回值的静态方法
    /// </summary>
    public static T CallStaticFunction<T>(string javaClassName, string methodName, params object[] args) {
        using (AndroidJavaClass javaClass = new AndroidJavaClass(javaClassName))
        {
            // The result is read inside the using block, so it is taken before the handle is
            // disposed.
            return javaClass.CallStatic<T>(methodName, args);
        }
    }

    /// <summary>
    /// 不带返回值的静态方法
    /// </summary>
    public static void CallStaticFunction(string javaClassName, string methodName, params object[] args) {
        using (AndroidJavaClass javaClass = new AndroidJavaClass(javaClassName))
        {
            javaClass.CallStatic(methodName, args);
        }
    }

    /// <summary>
    /// 获取静态变量的值
    /// </summary>
    public static T GetStaticVariable<T>(string javaClassName, string fieldName) {
        using (AndroidJavaClass javaClass = new AndroidJavaClass(javaClassName))
        {
            return javaClass.GetStatic<T>(fieldName);
        }
    }

}

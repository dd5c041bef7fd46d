using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenroRix {
    /// <summary>
    /// 枚举类型扩展类
    /// </summary>
    public class EnumExtend : SingleClass<EnumExtend> {

        /// <summary>
        /// 枚举类型转集合或列表
        /// </summary>
        public T[] EnumToAry<T>() {
            // Enum.GetValues returns an array of the enum type, so the cast yields null when T is
            // not an enum.
            return Enum.GetValues(typeof(T)) as T[];
        }

        public List<T> EnumToList<T>() {
            // Throws if T is not an enum, because the null array reaches the List constructor.
            return new List<T>(Enum.GetValues(typeof(T)) as T[]);
        }

        // One Random for every call, so calls in quick succession do not repeat a clock seed.
        System.Random random = new System.Random();

        /// <summary>
        /// 获取一个随机的枚举成员
        /// </summary>
        public T GetRandomEnumMember<T>() {
            T[] enumAry = EnumToAry<T>();

            // Next's upper bound is exclusive, so every index from 0 to Length-1 can be chosen.
            return enumAry[random.Next(0, enumAry.Length)];
        }
    

        /// <summary>
        /// 根据常量值获取枚举成员
        /// </summary>
        public T GetEnumMember<T> (int constantValue) {
            T tempEnum = default(T);
            // Throws if T is not an enum type; undefined values return default(T) with a log.
            bool isDefined = Enum.IsDefined(typeof(T), constantValue);
            if (isDefined) {
                // Parse accepts a numeric string, so the value goes through the name-based
                // overload.
                tempEnum = GetEnumMember<T>(constantValue.ToString());
            } else {
                Debug.Log("不存在具有指定值的常数");
            }
            return tempEnum;
        }

        /// <summary>
        /// 根据成员名称获取枚举成员
        /// </summary>
        public T GetEnumMember<T>(string memberName) {
            return (T)Enum.Parse(typeof(T), memberName);
        }
    }
}

/*
 * Keeps a static pool of reusable instances per type, with one list per type in a single shared
 * dictionary keyed by the type itself. Return puts an object into the list for its type and
 * creates that list on first use. Take pops the most recently returned object, and builds a new
 * instance through the parameterless constructor only when the list is missing or empty.
 * ReleaseAll empties one type's list but keeps its dictionary entry. TakeListLong and TakeListInt
 * wrap Take for lists and clear the result, because a returned list keeps whatever elements it
 * held.
 */
using System.Collections.Generic;
using System;

namespace Core
{
    public class ObjectPool
    {
        //********************************************************************
        //取出对象
        //********************************************************************
        public static T Take<T>()
        {
            //判断 池子里面是不是存在这样类型的 List 如果有 取出来
            if (m_poolDictionary.ContainsKey(typeof(T)))
            {
                // Return stores each entry as a List<T> under typeof(T), so this cast matches the
                // list built for the same T.
                List<T> list = m_poolDictionary[typeof(T)] as List<T>;   //取出列表  
                int count = list.Count;
                if (count > 0)
                {
                    // Taking from the end makes the pool last-in, first-out, and removing the last
                    // index shifts no other elements.
                    T p = list[count - 1];
                    list.RemoveAt(count - 1);
                    return p;
                }
            }
            // Activator needs a public parameterless constructor on T, so a type without one
            // throws here at run time rather than failing at compile time.
            return (T)CreateInstance(typeof(T));   //返回新的   
        }
        //********************************************************************
        // 回收对象     
        //********************************************************************
        public static void Return<T>(T obj)
        {
            // Nulls are not stored, so Take never hands one back from the pool.
            if (obj == null)
                return;
            if (m_poolDictionary.ContainsKey(typeof(T)))
            {
                List<T> list = m_poolDictionary[typeof(T)] as List<T>;   //取出列表  
                list.Add(obj);
            }
                
            else  //如果没有该种列表  
            {
                List<T> list = new List<T>();
                m_poolDictionary.Add(typeof(T), list);
                list.Add(obj);
            }
        }
        //********************************************************************
        // 清空对象池 
        //********************************************************************
        public static void ReleaseAll<T>()
        {
            if (m_poolDictionary.ContainsKey(typeof(T)))
            {
                List<T> list = m_poolDictionary[typeof(T)] as List<T>;   //取出列表  
                list.Clear();
            }
        }
        //********************************************************************
        //通过执行 该类的默认构造器 生成对象     
        //********************************************************************
        public static System.Object CreateInstance(Type t)
        {
            return Activator.CreateInstance(t);        //生成对象  
        }

        /// <summary>
        /// TakeListLong===========================
        /// </summary>
        public static List<long> TakeListLong()
        {
            List<long> lst = Take<List<long>>();
            // The clear is needed because Return stores a list as it is, with its old elements
            // still inside.
            lst.Clear();
            return lst;
        }

        /// <summary>
        /// TakeListInt===========================
        /// </summary>
        public static List<int> TakeListInt()
        {
            List<int> lst = Take<List<int>>();
            lst.Clear();
            return lst;
        }
        /// <summary>
        /// The values are typed Object so that lists of different element types can share one
        /// dictionary.
        /// </summary>
        static Dictionary<Type, Object> m_poolDictionary = new Dictionary<Type, Object>();      //对象池
    }
}

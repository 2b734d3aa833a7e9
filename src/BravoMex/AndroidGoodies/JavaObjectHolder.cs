/*
 * Holds one AndroidJavaObject reference. The AJO property and both getter and setter pairs all
 * read and write the same field, so a value set through any one of them is seen through all the
 * others.
 */
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    public class JavaObjectHolder
    {
        public AndroidJavaObject AJO
        {
            get { return javaObject; }
            set { this.javaObject = value; }
        }

        private int value1;

        /// <summary>
        /// This is the shared backing field for every accessor here. It stays null until a setter
        /// runs.
        /// </summary>
        private UnityEngine.AndroidJavaObject javaObject;
        private int value2;
        private int value3;

        public AndroidJavaObject GetJavaObject()
        {
            return javaObject;
        }

        public void SetJavaObject(AndroidJavaObject value)
        {
            javaObject = value;
        }

        public AndroidJavaObject GetJavaObjectValue()
        {
            return javaObject;
        }

        public void SetJavaObjectValue(AndroidJavaObject value)
        {
            javaObject = value;
        }
    }
}

/*
 * Holds an inspector-editable list of MyClass entries; AddNew appends a default entry and Remove
 * deletes one by index.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour
{
    [System.Serializable]
    public class MyClass
    {
        public GameObject AnGO;
        public int AnInt;
        public float AnFloat;
        public Vector3 AnVector3;
        public int[] AnIntArray = new int[] { };
    }

    public System.Collections.Generic.List<MyClass> MyList = new System.Collections.Generic.List<MyClass>(1);

    public void AddNew()
    {
        MyList.Add(new MyClass());
    }

    void Remove(int index)
    {
        // An index outside the list throws ArgumentOutOfRangeException.
        MyList.RemoveAt(index);
    }
}

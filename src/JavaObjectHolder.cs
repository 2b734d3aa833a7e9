/// <summary>
/// Holds one Java object reference in a private field; the JavaObject property and the Get and Set
/// methods all read and write that same field.
/// </summary>
internal class JavaObjectHolder
{
    private UnityEngine.AndroidJavaObject javaObject;

    public UnityEngine.AndroidJavaObject JavaObject
    {
        get
        {
            return this.javaObject;
        }

        set
        {
            this.javaObject = value;
        }
    }

    public UnityEngine.AndroidJavaObject GetJavaObject()
    {
        return this.javaObject;
    }

    public void SetJavaObject(UnityEngine.AndroidJavaObject value)
    {
        this.javaObject = value;
    }
}

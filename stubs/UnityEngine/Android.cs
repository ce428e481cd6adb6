// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass). This is not an Android device and
// no Java plugin (such as the ADxmi ad SDK) is present: calls do nothing and every value read is the type's default.
namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

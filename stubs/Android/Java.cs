// Stand-in for Java.Lang.Reflect.Field (Xamarin.Android bindings): the two members MainActivity.SetFont uses.
namespace Java.Lang.Reflect
{
    public class Field
    {
        public bool Accessible { get; set; }

        public void Set(object obj, object value)
        {
        }
    }
}

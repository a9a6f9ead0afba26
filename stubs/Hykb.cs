// Stand-in for the Hykb anti-addiction SDK's user type: made from the Java user object, which there is none of here.
using UnityEngine;

namespace HykbFcm
{
    public class UnionFcmUser
    {
        public UnionFcmUser(AndroidJavaObject user)
        {
        }
    }
}

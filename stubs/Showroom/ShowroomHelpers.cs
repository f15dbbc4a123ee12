// Stand-ins for the showroom's helper scripts (camera follow, turntable and pivot): only the members
// Store_Manager uses; they move nothing.
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{
    public Transform target;
}

public class AutoRotate : MonoBehaviour
{
}

public class HoriPivot : MonoBehaviour
{
}

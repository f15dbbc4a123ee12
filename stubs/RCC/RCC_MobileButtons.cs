// Stand-in for the car controller asset's touch buttons: only the controllers they drive.
using UnityEngine;

public class RCC_MobileButtons : MonoBehaviour
{
    public RCC_CarControllerV3[] carControllers;
}

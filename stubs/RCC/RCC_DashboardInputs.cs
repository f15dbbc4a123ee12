// Stand-in for the car controller asset's dashboard: only the controller it reads.
using UnityEngine;

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 currentCarController;
}

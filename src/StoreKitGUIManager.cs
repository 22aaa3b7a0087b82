using UnityEngine;
using UnityEngine.UI;

public class StoreKitGUIManager :MonoBehaviour
{

}

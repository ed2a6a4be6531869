using UnityEngine;

/// <summary>
/// 引导遮罩
/// </summary>
public class MutiRect : MonoBehaviour
{
}

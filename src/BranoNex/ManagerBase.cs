using UnityEngine;
using WelvoNix;

namespace BranoNex {
/// <summary>
/// 管理器基类
/// </summary>
public class ManagerBase : MonoBase{
}

/// <summary>
/// MonoBehavior子类
/// </summary>
public abstract class MonoBase : MonoBehaviour{
}
}

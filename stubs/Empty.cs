// Stand-ins for the DG.Tweening and UnityEngine.Advertisements namespaces: the scripts import them but call
// nothing in them.
namespace DG.Tweening { }
namespace UnityEngine.Advertisements { }

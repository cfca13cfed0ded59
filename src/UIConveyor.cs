using UnityEngine;

// The conveyor art; SkillManager only keeps references to it.
public class UIConveyor : MonoBehaviour
{
}

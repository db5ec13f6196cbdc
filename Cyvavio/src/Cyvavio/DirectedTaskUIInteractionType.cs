// The UI interactions an UIInteractionCompleted directed task counts; the raised event's
// primaryData holds one of them (MissionDetailModal_VC raises ObjectivesInfoModal). No file of the
// project holds it; written from its caller, with the member it names. The wire values come from
// the engine's data, which is not here, so they are numbered in order.
public enum DirectedTaskUIInteractionType : ushort
{
  ObjectivesInfoModal,
}

// The UI interactions an UIInteractionCompleted directed task counts; the raised event's
// primaryData holds one of them (MissionDetailModal_VC raises ObjectivesInfoModal). The engine's
// data defines their wire values; here they are numbered in order.
public enum DirectedTaskUIInteractionType : ushort
{
  ObjectivesInfoModal,
}

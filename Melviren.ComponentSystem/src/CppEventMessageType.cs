/*
 * Message categories as bit values with two OR-ed groups: MessageProblems is 0x000E (2|4|8) and
 * MessageStandard is 0x000F (1|2|4|8), so neither group includes Debug or Progress.
 */
namespace Melviren.ComponentSystem
{
    public enum CppEventMessageType
    {
        MessageInfo                 = 0x0001,
        MessageInfo2                = 0x002D,
        MessageWarning              = 0x0002,
        MessageError                = 0x0004,
        MessageFatal                = 0x0008,
        MessageDebug                = 0x0010,
        MessageProgress             = 0x0020,
        MessageProblems             = MessageWarning | MessageError | MessageFatal,
        MessageStandard             = MessageInfo | MessageWarning | MessageError | MessageFatal
    }
}

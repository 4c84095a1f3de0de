// Stands in for Microsoft ADO (ADODB): the enums the callers use, with ADO's values.
namespace ADODB
{
    public enum ConnectModeEnum { adModeUnknown = 0 }

    public enum StreamOpenOptionsEnum { adOpenStreamUnspecified = -1 }

    public enum StreamWriteEnum { adWriteChar = 0 }

    public enum CursorTypeEnum { adOpenForwardOnly = 0 }

    public enum LockTypeEnum { adLockReadOnly = 1, adLockBatchOptimistic = 4 }

    public enum ObjectStateEnum { adStateClosed = 0, adStateOpen = 1 }

    public enum PersistFormatEnum { adPersistXML = 1 }

    public enum DataTypeEnum { adInteger = 3, adWChar = 130, adDBTimeStamp = 135, adChapter = 136, adVarWChar = 202 }

    public enum FieldAttributeEnum { adFldUpdatable = 4 }

    public enum SearchDirectionEnum { adSearchForward = 1 }
}

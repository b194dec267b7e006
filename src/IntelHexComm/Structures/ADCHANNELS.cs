/*
 * A byte enum whose members count up by one from AD_UNDEF at 0, so AD_ZUHOCH is 24. Inserting or
 * reordering a member shifts every later value.
 */
namespace IntelHexComm.Structures {
	public enum ADCHANNELS : byte
	{
	AD_UNDEF=0,    
	AD_STOERUNG,
	AD_RUHE, 	
	AD_AUSGELOEST, 
	AD_AKKUOK, 
	AD_AKKUSTOERUNG, 
	AD_NETZOK, 
	AD_NETZSTOERUNG, 
	AD_ERDEOK,
	AD_ERDSSCHLUSS,
	AD_5VOK,
	AD_5VERROR,
	AD_SICHERUNGOK,
	AD_SICHERUNGDEF,
	AD_LADENOK,
	AD_LADEERROR,
	AD_AKKUTIEF,
	AD_FILTER,
	AD_KURZSCHLUSS,
	AD_AKKUVOLL,
	AD_AKKULEER,
	AD_AKKURI_ERROR,
	AD_AKKURI_OK,
	AD_ZUNIEDRIG,
	AD_ZUHOCH,
	};
}

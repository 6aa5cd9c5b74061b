/*
 * Sends a week-event id to the farm/weekEventFarmFinish module. addForm lets the base class fill
 * the form first and then adds week_event_id. Any reply is accepted without being read.
 */
using System.Collections;

public class ConnectionFarmWeekEventFinish : ConnectionBase
{
	public class SendParameter : ConnectionBase.SendParameterBase
	{
		public int weekEventId;
	}

	public ConnectionFarmWeekEventFinish()
	{
	}

	public override string getModuleUrl(){ return "farm/weekEventFarmFinish"; }

	protected override void addForm(System.Collections.Hashtable i_form, SendParameterBase i_parameter)
	{
		base.addForm(i_form, i_parameter);

		// The cast throws InvalidCastException if a caller passes any other SendParameterBase
		// subclass.
		SendParameter parameter = (SendParameter)i_parameter;
		i_form.Add("week_event_id", parameter.weekEventId);

	}

	public override bool reciveResultData(Hashtable i_reciveData)
	{
		return true;
	}
}

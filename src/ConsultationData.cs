using System.Collections.Generic;
using WyrmTale;

// A player's "Consultation" user data, as friends read it: the rooms they ask help for, with deadlines,
// templates and the donations received so far (one list per consultation).
public class ConsultationData
{
	public List<RenovationInProgress> Consultations = new List<RenovationInProgress>();
	public List<ulong> Deadlines = new List<ulong>();
	public List<ListJson> Donations = new List<ListJson>();
	public List<string> Templates = new List<string>();

	public static implicit operator JSON(ConsultationData consultationData)
	{
		return new JSON
		{
			["consultations"] = consultationData.Consultations.ConvertAll(x => (JSON)x),
			["deadlines"] = consultationData.Deadlines,
			["donations"] = consultationData.Donations.ConvertAll(x => (JSON)x),
			["templates"] = consultationData.Templates
		};
	}

	// Empty data when the text is empty or not a consultation.
	public static explicit operator ConsultationData(string jsonString)
	{
		ConsultationData result = new ConsultationData();
		try
		{
			JSON value = new JSON();
			value.serialized = jsonString;
			foreach (JSON consultation in value.ToArray<JSON>("consultations"))
			{
				result.Consultations.Add((RenovationInProgress)consultation);
			}
			result.Deadlines = new List<ulong>(value.ToArray<ulong>("deadlines"));
			foreach (JSON donations in value.ToArray<JSON>("donations"))
			{
				result.Donations.Add((ListJson)donations);
			}
			result.Templates = new List<string>(value.ToArray<string>("templates"));
		}
		catch
		{
			return new ConsultationData();
		}
		return result;
	}
}

// A donation held back for the consultation it was made to.
public class EscrowData
{
	public RenovationInProgress Consultation = new RenovationInProgress();
}

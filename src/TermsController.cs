/// <summary>
/// Popup showing the terms of use; it opens and closes as the information popup does, giving input
/// back to the title once closed.
/// </summary>
public class TermsController : InformationController
{
}

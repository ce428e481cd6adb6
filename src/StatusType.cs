/*
 * Kinds of application status for IApplicationStatus.
 */
public enum StatusType
{
}

/*
 * Ranks education levels from Unknown at 0 through GraduateDegree at 7.
 */
namespace AdColony
{
	public enum AdMetadataEducationLevelType
	{
		Unknown = 0,
		GradeSchool = 1,
		SomeHighSchool = 2,
		HighSchool = 3,
		SomeCollege = 4,
		AssociateDegree = 5,
		BachelorDegree = 6,
		GraduateDegree = 7
	}
}

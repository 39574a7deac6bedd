/*
 * Marital status codes for ad metadata, with Unknown at 0 as the default.
 */
using System;

namespace AdColony
{
	public enum AdMetadataMaritalStatusType
	{
		Unknown = 0,
		Single = 1,
		Married = 2,
	}
}

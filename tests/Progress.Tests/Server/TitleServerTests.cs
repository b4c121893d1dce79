using System.Linq;
using UnityEngine;
using Xunit;

public class TitleServerTests : ServerTest
{
	[Fact]
	public void JpLogInJoinsANewUserThenLogsIn()
	{
		StandInHost.SystemLanguage = SystemLanguage.Japanese;
		ProgressUserAccountManager account = LogIn();
		Assert.Equal("user1", account.userid);
		Assert.Equal(new[] { "PROGRESS_USER_INFO", "PROGRESS_USER_JOIN", "PROGRESS_USER_INFO" }, server.Received.Select(r => r.Key));
		Assert.Empty(StandInHost.Exceptions);
	}
}

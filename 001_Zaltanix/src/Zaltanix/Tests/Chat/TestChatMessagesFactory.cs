/*
 * Integration test that asks the injected chat message factory for one message. It passes only if
 * the message is a CustomChatMessage holding the integer that TestChatInstaller bound.
 */
using Zenject;
using zaltanix.core.game.chat;

namespace Zaltanix.Tests.Chat
{
	[IntegrationTest.DynamicTest("TestChat")]
	public class TestChatMessagesFactory : Test
    {
        [Inject]
        ChatMessageFactory _chatMessageFactory;

        protected override void SetupData()
        {

        }

        protected override void DoTest()
        {
            // The "as" cast gives null when the factory returns some other IChatMessage type, and
            // the check below fails the test in that case.
            CustomChatMessage message = _chatMessageFactory.Create() as CustomChatMessage;

            if (message == null)
            {
                IntegrationTest.Fail();
            }
            else
            {
                // 123456789 must match the integer bound in TestChatInstaller, because the factory
                // hands that value to the CustomChatMessage constructor.
                if (message.superDuperValue == 123456789)
                {
                    IntegrationTest.Pass();
                }
                else
                {
                    IntegrationTest.Fail();
                }
            }
        }

        protected override void CleanData()
        {

        }
    }
}

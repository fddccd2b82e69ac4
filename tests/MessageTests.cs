/*
 * Checks RequestMessage.Name. Auth and the subscribe WorkspaceUpdated map by class name, while
 * GetNodes and UpdateArchive, which are not MessageName members, must report GetNode and
 * DetectChanges.
 */
using Messaging.Enum;
using Messaging.Messages.Request;
using System;
using Xunit;

namespace Messaging.Tests
{
    /// <summary>
    /// The name that the receiver dispatches on.
    /// </summary>
    public class MessageTests
    {
        [Fact]
        public void NameIsTheClassNameUnlessTheRequestOverridesIt()
        {
            Assert.Equal(MessageName.Auth, new Auth("user", "token").Name);
            Assert.Equal(MessageName.WorkspaceUpdated, new Messaging.Messages.Events.Subscribe.WorkspaceUpdated("ws", "/").Name);
            Assert.Equal(MessageName.GetNode, new GetNodes(Guid.NewGuid(), "a").Name);
            Assert.Equal(MessageName.DetectChanges, new UpdateArchive(Guid.NewGuid()).Name);
        }
    }
}

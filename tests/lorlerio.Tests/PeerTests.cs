/*
 * Checks that Peer.current exists only while conf.peer is on and consent is AGREE, and that
 * switching conf.peer off cancels the running peer's sp.
 */
using util;
using Xunit;

namespace lorlerio.Tests;

public class PeerTests
{
    [Fact]
    public void peer_runs_only_while_enabled_and_agreed()
    {
        conf.peer = true;
        Consent.shared.choice = Consent.CHOICE.NONE;
        Peer.start();
        try
        {
            Assert.Null(Peer.current);
            Consent.shared.choice = Consent.CHOICE.AGREE;
            var peer = Peer.current;
            Assert.NotNull(peer);
            Assert.Contains("15_peer_start", zerr.perr_counts.Keys);
            conf.peer = false;
            Assert.Null(Peer.current);
            Assert.True(peer.sp.is_canceled);
            conf.peer = true;
            Assert.NotNull(Peer.current);
        }
        finally
        {
            // Both global settings are reset here so that later tests see peer off and no consent.
            Peer.stop();
            conf.peer = false;
            Consent.shared.choice = Consent.CHOICE.NONE;
        }
        Assert.Null(Peer.current);
    }
}

/*
 * Declares three internal delegates whose handlers receive a MediaChannelExImpl together with
 * either a collection and flag, a uint and a description string, or a source id.
 */
namespace SFBConnector
{
  internal delegate void ContributingSourcesChangedEventHandler(MediaChannelExImpl channel, MediaCollectionExImpl csrcList, bool fromSSRC);

  internal delegate void SourceDescriptionChangedEventHandler(MediaChannelExImpl channel, uint msi, string sourceDescription);

  internal delegate void SubscriptionSourceChangedEventHandler(MediaChannelExImpl channel, uint sourceId);
}

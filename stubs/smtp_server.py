#!/usr/bin/env python3
"""Stand-in for the mail server: a loopback SMTP server (Python's smtpd module) that prints
each mail it receives and appends it to the file named by its second argument."""
import asyncore, smtpd, sys, warnings

warnings.simplefilter("ignore", DeprecationWarning)


class Server(smtpd.SMTPServer):
    def process_message(self, peer, mailfrom, rcpttos, data, **kwargs):
        text = data.decode("utf-8", "replace") if isinstance(data, bytes) else data
        record = "FROM %s TO %s\n%s\n.\n" % (mailfrom, ",".join(rcpttos), text)
        print(record, flush=True)
        with open(sys.argv[2], "a") as log:
            log.write(record)


Server(("127.0.0.1", int(sys.argv[1])), None, decode_data=False)
asyncore.loop()
